
/*
 * Defines normal or error status, with Normal as 0, and the labels OK and ERROR for display.
 */
namespace MELDARIA.A5000.Data
{
	public enum ErrorState
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Error
		/// </summary>
		Error = 1,
	}

	public static class ErrorStateKindEnumExtension
	{
		#region Extension

		public static string ToStringExt(this ErrorState e)
		{
			switch (e)
			{
				case ErrorState.Normal:
					return "OK";
				case ErrorState.Error:
					return "ERROR";
				default:
					return e.ToString();
			}
		}

		#endregion
	}
}
