/*
 * Exposes static data as byte arrays selected by an integer AREA, with events announcing send and
 * query flag updates.
 */
namespace MELDARIA.A5000.Data
{
    using System;
    public interface IParamEditData
    {
        void SetStaticData(byte[] aryData, int AREA);
        byte[] GetStaticData(int AREA);
        event EventHandler<NotifyDataParamUpdatedEventArgs> SendFlagUpdated;
        event EventHandler<NotifyDataParamUpdatedEventArgs> QueryFlagUpdated;
    }
}
