
/*
 * Defines the link state to the unit and upper-case labels for showing it.
 */
namespace MELDARIA.A5000.Data
{
	public enum ConnectState
	{
		/// <summary>
		/// Offline
		/// </summary>
		Offline = 0,

		/// <summary>
		/// Online
		/// </summary>
		Online = 1,

		/// <summary>
		/// Error
		/// </summary>
		Error = 2,
	}

	public static class ConnectStateKindEnumExtension
	{
		#region Extension

		public static string ToStringExt(this ConnectState e)
		{
			switch (e)
			{
				case ConnectState.Offline:
					return "OFFLINE";
				case ConnectState.Online:
					return "ONLINE";
				// Error has no case here, so it falls through to ToString() and shows as "Error",
				// not in upper case.
				default:
					return e.ToString();
			}
		}
		#endregion
	}
}
