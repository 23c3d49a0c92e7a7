/*
 * Channel names travel as lists of byte arrays, set together and read per TARGET or all at once.
 */
namespace MELDARIA.A5000.Data
{
    using System.Collections.Generic;
    
    public partial interface IStaticChannelName
    {
        void SetChannelName(List<byte[]> lstData);
        List<byte[]> GetChannelName(int TARGET);
        List<byte[]> GetAllChannelName();
    }
}
