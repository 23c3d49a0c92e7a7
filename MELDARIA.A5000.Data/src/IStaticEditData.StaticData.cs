/*
 * Static edit data is set and read as byte arrays per integer AREA, with events raised when send
 * or query flags update.
 */
namespace MELDARIA.A5000.Data
{
    using System;
    
    public partial interface IStaticEditData
    {
        void SetStaticData(byte[] aryData, int AREA);
        byte[] GetStaticData(int AREA);
        event EventHandler<NotifyDataStaticUpdatedEventArgs> SendFlagUpdated;
        event EventHandler<NotifyDataStaticUpdatedEventArgs> QueryFlagUpdated;
    }
}
