/*
 * Unit base items, chosen by the UNITBASE enum, are set and read as lists of byte arrays.
 */
namespace MELDARIA.A5000.Data
{
    using System.Collections.Generic;

    public interface IStaticUNITBASE
    {
        void SetUNITBASE(List<byte[]> data, UNITBASE nUnitBase);
        List<byte[]> GetUNITBASE(UNITBASE nUnitBase);
    }
}
