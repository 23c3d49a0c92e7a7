
/*
 * Names the three volume controls and gives each a full upper-case label; it matches VRKind value
 * for value and label for label.
 */
namespace MELDARIA.A5000.Data
{
	public enum FaderKind
	{
		/// <summary>
		/// IN_VR
		/// </summary>
		IN_VR = 0,

		/// <summary>
		/// RM_VR
		/// </summary>
		RM_VR = 1,

		/// <summary>
		/// MASTER_VR
		/// </summary>
		MASTER_VR = 2,
	}

	public static class FaderKindEnumExtension
	{
		#region Extension

		/// <summary>
		/// Values outside the enum come back as their number through ToString().
		/// </summary>
		public static string ToStringExt(this FaderKind e)
		{
			switch (e)
			{
				case FaderKind.IN_VR:
					return "INPUT VOLUME";
				case FaderKind.RM_VR:
					return "REMOTE MASTER VOLUME";
				case FaderKind.MASTER_VR:
					return "MASTER VOLUME";
				default:
					return e.ToString();
			}
		}
		#endregion
	}
}
