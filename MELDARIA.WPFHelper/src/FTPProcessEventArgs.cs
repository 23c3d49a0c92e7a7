using System;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Progress of an FTP transfer: one chunk transferred, or the transfer failed.
    /// </summary>
    public class FTPProcessEventArgs : EventArgs
    {
        public FTPProcessEventArgs(bool bSuccess, int nDataSize)
        {
            IsSuccess = bSuccess;
            DataSize = nDataSize;
        }

        /// <summary>Whether the chunk was transferred</summary>
        public bool IsSuccess { get; private set; }

        /// <summary>Bytes transferred in this chunk</summary>
        public int DataSize { get; private set; }
    }
}
