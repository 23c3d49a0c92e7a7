
/*
 * Defines fan status and its labels; here Error is 0 and Normal is 1, the reverse of ErrorState.
 */
namespace MELDARIA.A5000.Data
{
	public enum FanState
	{
		/// <summary>
		/// Error
		/// </summary>
		Error = 0,

		/// <summary>
		/// Normal
		/// </summary>
		Normal = 1,
	}

	public static class FanStateKindEnumExtension
	{
		#region Extension

		public static string ToStringExt(this FanState e)
		{
			switch (e)
			{
				case FanState.Error:
					return "FAN ERROR";
				case FanState.Normal:
					return "FAN OK";
				default:
					return e.ToString();
			}
		}

		#endregion
	}
}
