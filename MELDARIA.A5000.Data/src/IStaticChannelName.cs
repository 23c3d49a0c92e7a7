/*
 * Exposes getting and setting one channel's name object, optionally as a copy.
 */
namespace MELDARIA.A5000.Data
{
	public partial interface IStaticChannelName
	{
		NameDataObj GetChNameObj(ChannelInfo nInfo, bool bClone);
		void SetChNameObj(ChannelInfo nInfo, NameDataObj objData);
	}
}
