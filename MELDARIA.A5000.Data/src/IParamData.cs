/*
 * Describes a parameter block that knows its address, size and box/channel location. It carries
 * send and query flags whose changes are announced through events, serializes itself to a stream,
 * and turns itself into or back from edit data.
 */
namespace MELDARIA.A5000.Data
{
    using System;
    using System.IO;

    public interface IParamData
    {
        int DataAddress { get; }
        int DataSize { get; }
        BOXNO BoxNo { get; }
        CHAREA ChArea { get; }
        int ChNo { get; }
        int OffSet { get; }

        bool SendFlag
        {
            get;
            set;
        }

        bool QueryFlag
        {
            get;
            set;
        }

        /// <summary>
        /// The raw flags have setters only, so callers can set them but cannot read them back
        /// through this interface.
        /// </summary>
        bool QueryRawFlag
        {
            set;
        }

        bool SendRawFlag
        {
            set;
        }

        event EventHandler<NotifySendQueryFlagRaisedEventArgs> SendFlagRaised;
        event EventHandler<NotifySendQueryFlagRaisedEventArgs> QueryFlagLowered;
        void Read(Stream ms, UInt32 nFileVersion);
        void Write(Stream ms);
        void CreateSendEditData(BinaryWriter bw);
        void CreateQueryEditData(BinaryWriter bw);
        void ApplyEditData(byte[] aryData); 
        void InitializeParamData();
        void NotifyInitializeParamDataPropertyChanged();
        void ClearParamData();
        void NotifyClearParamDataPropertyChanged();
    }
}
