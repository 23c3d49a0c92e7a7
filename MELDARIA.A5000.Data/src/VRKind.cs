
/*
 * Names the three volume controls and gives each a full upper-case label; it matches FaderKind
 * value for value and label for label.
 */
namespace MELDARIA.A5000.Data
{
	public enum VRKind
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

	public static class VRKindEnumExtension
	{
		#region Extension

		/// <summary>
		/// Values outside the enum come back as their number through ToString().
		/// </summary>
		public static string ToStringExt(this VRKind e)
		{
			switch (e)
			{
				case VRKind.IN_VR:
					return "INPUT VOLUME";
				case VRKind.RM_VR:
					return "REMOTE MASTER VOLUME";
				case VRKind.MASTER_VR:
					return "MASTER VOLUME";
				default:
					return e.ToString();
			}
		}
		#endregion
	}
}
