/*
 * Per BOXNO, builds query or send edit data into a MemoryStream and applies received byte-array
 * lists. It marks query flags from given data, or sets every query or send flag for the whole box.
 */
namespace MELDARIA.A5000.Data
{
    using System.Collections.Generic;
    using System.IO;

    public interface IUnitParamEditData
    {
        bool CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo);
        void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData);
        bool CreateSendEditData(MemoryStream ms, BOXNO nBoxNo);
        void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData);
        void SetAllQueryFlag(BOXNO nBoxNo);
        void SetAllSendFlag(BOXNO nBoxNo);
    }
}
