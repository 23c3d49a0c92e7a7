/*
 * Defines the channel direction kind and three label sets for it. None sits at -1, so Input and
 * Output take 0 and 1; only Input and Output carry the GroupSupport attribute.
 */
using MELDARIA.UsabilityHelper;


namespace MELDARIA.A5000.Data
{
	public enum ChKind
	{
		/// <summary>
		/// None
		/// </summary>
		None = -1,

		/// <summary>
		/// Input
		/// </summary>
		[GroupSupport]
		Input,

		/// <summary>
		/// Output
		/// </summary>
		[GroupSupport]
		Output,
	}

	public static class ChKindEnumExtension
	{
		#region Extension

		/// <summary>
		/// Values outside the enum, such as (ChKind)7, reach the default branch and come back as
		/// the number text "7"; the other two methods do the same.
		/// </summary>
		public static string ToStringExt(this ChKind e)
		{
			switch (e)
			{
				case ChKind.None:
					return "None";
				case ChKind.Input:
					return "Input";
				case ChKind.Output:
					return "Output";
				default:
					return e.ToString();
			}
		}
		public static string ToStringExtWithAccessKey(this ChKind e)
		{
			switch (e)
			{
				case ChKind.None:
					return "_None";
				case ChKind.Input:
					return "_Input";
				case ChKind.Output:
					return "_Output";
				default:
					return e.ToString();
			}
		}

		public static string ToStringExtShort(this ChKind e)
		{
			switch (e)
			{
				case ChKind.None:
					return "None";
				case ChKind.Input:
					return "In";
				case ChKind.Output:
					return "Out";
				default:
					return e.ToString();
			}
		}
		#endregion
	}
}
