/*
 * Exposes channel names and preset info as raw byte arrays, one per target or memory number, for
 * building and applying edits.
 */
using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
	public partial interface IStaticEditData
	{
		List<byte[]> GetAllChannelName();
		List<byte[]> GetChannelName(int TARGET);
		void SetChannelName(List<byte[]> lstData);

		List<byte[]> GetAllPresetInfo();
		List<byte[]> GetPresetInfo(int PRESETNO);
		void SetPresetInfo(List<byte[]> lstData);
	}
}
