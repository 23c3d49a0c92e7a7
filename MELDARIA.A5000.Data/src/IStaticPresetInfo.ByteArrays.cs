/*
 * Preset info is set from a list of byte arrays and read per PRESETNO or for all presets.
 */
namespace MELDARIA.A5000.Data
{
    using System.Collections.Generic;

    public partial interface IStaticPresetInfo
    {
        void SetPresetInfo(List<byte[]> data);
        List<byte[]> GetPresetInfo(int PRESETNO);
        List<byte[]> GetAllPresetInfo();
    }
}
