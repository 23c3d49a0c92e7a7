using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Threading;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// FTP upload and download (FtpWebRequest) with the shared User/Password. The transfer runs
    /// on a worker thread; NotifyProcess (each uploaded chunk) and NotifyResult (the end) are
    /// raised on the dispatcher of the thread that started it.
    /// </summary>
    public class FTPClient
    {
        private const int CHUNK_SIZE = 4096;

        private Dispatcher _Dispatcher;

        /// <summary>FTP user of every transfer</summary>
        public static string User { get; set; }

        /// <summary>FTP password of every transfer</summary>
        public static string Password { get; set; }

        /// <summary>A chunk was uploaded (or failed)</summary>
        public event EventHandler<FTPProcessEventArgs> NotifyProcess;

        /// <summary>The transfer ended</summary>
        public event EventHandler<FTPResultEventArgs> NotifyResult;

        /// <summary>Starts uploading the data to the url (ftp://host/file)</summary>
        public void BeginUpload(string url, byte[] data)
        {
            _Dispatcher = Dispatcher.CurrentDispatcher;
            ThreadPool.QueueUserWorkItem((state) => Upload(url, data));
        }

        /// <summary>Starts downloading the url (ftp://host/file); NotifyResult carries the data</summary>
        public void BeginDownload(string url)
        {
            _Dispatcher = Dispatcher.CurrentDispatcher;
            ThreadPool.QueueUserWorkItem((state) => Download(url));
        }

        private FtpWebRequest CreateRequest(string url, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Credentials = new NetworkCredential(User, Password);
            request.UseBinary = true;
            request.KeepAlive = false;
            return request;
        }

        private void Upload(string url, byte[] data)
        {
            try
            {
                FtpWebRequest request = CreateRequest(url, WebRequestMethods.Ftp.UploadFile);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    for (int offset = 0; offset < data.Length; offset += CHUNK_SIZE)
                    {
                        int size = Math.Min(CHUNK_SIZE, data.Length - offset);
                        TransferChunk(() => stream.Write(data, offset, size), size);
                    }
                }
                using (request.GetResponse())
                {
                }
                PostResult(new FTPResultEventArgs(true, null, null));
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                PostResult(new FTPResultEventArgs(false, null, ex));
            }
        }

        private void Download(string url)
        {
            try
            {
                FtpWebRequest request = CreateRequest(url, WebRequestMethods.Ftp.DownloadFile);
                MemoryStream received = new MemoryStream();
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    stream.CopyTo(received);
                }
                received.Position = 0;
                PostResult(new FTPResultEventArgs(true, received, null));
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                PostResult(new FTPResultEventArgs(false, null, ex));
            }
        }

        /// <summary>Transfers one chunk and reports it; a failed chunk is reported and rethrown</summary>
        private void TransferChunk(Action transfer, int size)
        {
            try
            {
                transfer();
            }
            catch
            {
                PostProcess(new FTPProcessEventArgs(false, 0));
                throw;
            }
            PostProcess(new FTPProcessEventArgs(true, size));
        }

        private void PostProcess(FTPProcessEventArgs e)
        {
            _Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                EventHandler<FTPProcessEventArgs> handler = NotifyProcess;
                if (handler != null)
                {
                    handler(this, e);
                }
            }));
        }

        private void PostResult(FTPResultEventArgs e)
        {
            _Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                EventHandler<FTPResultEventArgs> handler = NotifyResult;
                if (handler != null)
                {
                    handler(this, e);
                }
            }));
        }
    }
}
