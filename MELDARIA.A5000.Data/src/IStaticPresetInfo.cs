/*
 * Exposes reading and replacing preset objects by memory number, plus a copy of the primary preset
 * reference.
 */
namespace MELDARIA.A5000.Data
{
	public partial interface IStaticPresetInfo
	{
		PresetDataObj GetPresetDataObj(int nMemoryNo, bool bClone);
		void SetPresetDataObj(PresetDataObj objData);

		PrimaryPresetReferenceDataObj GetPrimaryPresetDataObjClone();
	}
}
