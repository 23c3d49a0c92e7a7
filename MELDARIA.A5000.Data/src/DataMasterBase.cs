/*
 * Empty abstract base for data master types; it declares no members.
 */
namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// データマスタ
	/// </summary>
	public abstract class DataMasterBase
	{
		#region Constructor(s)

		protected DataMasterBase()
		{
		}
		#endregion
	}

}
