using System;
using System.IO;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Result of an FTP transfer: success, the downloaded data (positioned at its start) or the
    /// error that ended it.
    /// </summary>
    public class FTPResultEventArgs : EventArgs
    {
        public FTPResultEventArgs(bool bSuccess, Stream receivedStream, Exception error)
        {
            IsSuccess = bSuccess;
            ReceivedStream = receivedStream;
            Error = error;
        }

        /// <summary>Whether the transfer succeeded</summary>
        public bool IsSuccess { get; private set; }

        /// <summary>Downloaded data (null for an upload or a failure)</summary>
        public Stream ReceivedStream { get; private set; }

        /// <summary>Error that ended the transfer (null on success)</summary>
        public Exception Error { get; private set; }
    }
}
