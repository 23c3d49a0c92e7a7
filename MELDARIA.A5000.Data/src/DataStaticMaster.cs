/*
 * Numbers the setting groups that are flagged for sending or querying, starting at 1.
 */
namespace MELDARIA.A5000.Data
{
	public enum DataStaticMaster
	{
		UnitName = 1,
		ControlPortNo,
		ChannelName,
		PresetInfo,
		PrimaryReference,
	}
}
