using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Threading;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Asynchronous TCP client. The callbacks run on the dispatcher of the thread that created
    /// the client, in the order the events happened:
    /// connect result (true/false) once; each received chunk; close once, after the socket was
    /// closed by Close(), by the peer, by a socket error, or after Disconnect().
    /// A failed connect reports only the connect result (false).
    /// No receive callback is made after Close().
    /// </summary>
    public class TCPAsyncClient
    {
        private const int RECEIVE_BUFFER_SIZE = 8192;

        private Socket _Socket;
        private Dispatcher _Dispatcher;
        private volatile bool _IsClosed;
        private Action<TCPAsyncClient, bool> _ConnectCallback;
        private Action<TCPAsyncClient, byte[]> _ReceiveCallback;
        private Action<TCPAsyncClient> _CloseCallback;

        public TCPAsyncClient(Action<TCPAsyncClient, bool> connectCallback, Action<TCPAsyncClient, byte[]> receiveCallback, Action<TCPAsyncClient> closeCallback)
        {
            _ConnectCallback = connectCallback;
            _ReceiveCallback = receiveCallback;
            _CloseCallback = closeCallback;
            _Dispatcher = Dispatcher.CurrentDispatcher;
            _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        /// <summary>Whether the socket is connected</summary>
        public bool Connected
        {
            get { return !_IsClosed && _Socket.Connected; }
        }

        /// <summary>Starts connecting to the address and port</summary>
        public void BeginConnect(IPAddress address, int nPortNo)
        {
            _Socket.BeginConnect(address, nPortNo, OnConnect, null);
        }

        /// <summary>Starts sending the data; the callback is not used (callers pass null)</summary>
        public void BeginSend(byte[] data, AsyncCallback callback)
        {
            try
            {
                _Socket.BeginSend(data, 0, data.Length, SocketFlags.None, OnSend, null);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                Close();
            }
        }

        /// <summary>Graceful shutdown: the close callback follows when the peer closes</summary>
        public void Disconnect()
        {
            try
            {
                _Socket.Shutdown(SocketShutdown.Send);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                Close();
            }
        }

        /// <summary>Closes the socket at once; the close callback follows (once)</summary>
        public void Close()
        {
            if (_IsClosed)
            {
                return;
            }
            _IsClosed = true;
            _Socket.Close();
            Post(() => _CloseCallback(this));
        }

        private void OnConnect(IAsyncResult ar)
        {
            try
            {
                _Socket.EndConnect(ar);
                Post(() => ConnectSucceeded());
            }
            catch (Exception ex)
            {
                if (!_IsClosed)
                {
                    LoggingHelper.ErrorLog(ex);
                }
                Post(() => ConnectFailed());
            }
        }

        private void ConnectSucceeded()
        {
            if (_IsClosed)
            {
                return;
            }
            _ConnectCallback(this, true);
            BeginReceive(new byte[RECEIVE_BUFFER_SIZE]);
        }

        private void ConnectFailed()
        {
            if (_IsClosed)
            {
                return;
            }
            _IsClosed = true;
            _Socket.Close();
            _ConnectCallback(this, false);
        }

        private void BeginReceive(byte[] buffer)
        {
            try
            {
                _Socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, OnReceive, buffer);
            }
            catch (Exception ex)
            {
                if (!_IsClosed)
                {
                    LoggingHelper.ErrorLog(ex);
                }
                Post(() => Close());
            }
        }

        private void OnReceive(IAsyncResult ar)
        {
            int nSize = 0;
            try
            {
                nSize = _Socket.EndReceive(ar);
            }
            catch (Exception ex)
            {
                if (!_IsClosed)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }

            if (nSize > 0)
            {
                byte[] buffer = (byte[])ar.AsyncState;
                byte[] data = new byte[nSize];
                Array.Copy(buffer, data, nSize);
                Post(() =>
                {
                    if (!_IsClosed)
                    {
                        _ReceiveCallback(this, data);
                    }
                });
                BeginReceive(buffer);
            }
            else
            {
                // the peer closed the connection, or the socket failed
                Post(() => Close());
            }
        }

        private void OnSend(IAsyncResult ar)
        {
            try
            {
                _Socket.EndSend(ar);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                Post(() => Close());
            }
        }

        private void Post(Action action)
        {
            _Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
