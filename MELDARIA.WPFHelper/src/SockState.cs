using System;
using System.Net.Sockets;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// State object of an asynchronous socket receive: the socket and its reusable receive buffer.
    /// </summary>
    public class SockState
    {
        private Socket _Socket;
        private byte[] _Buffer;

        public SockState(Socket socket, int nBufferSize)
        {
            _Socket = socket;
            _Buffer = new byte[nBufferSize];
        }

        public Socket GetSocket()
        {
            return _Socket;
        }

        public byte[] GetBuffer()
        {
            return _Buffer;
        }

        public int GetBufferSize()
        {
            return _Buffer.Length;
        }
    }
}
