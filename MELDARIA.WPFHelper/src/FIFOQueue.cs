using System;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Byte FIFO with a fixed capacity (the receive buffer of a connection).
    /// </summary>
    public class FIFOQueue
    {
        private byte[] _Buffer;
        private int _Head;
        private int _Count;

        public FIFOQueue(int nCapacity)
        {
            _Buffer = new byte[nCapacity];
        }

        /// <summary>Number of bytes queued</summary>
        public int GetCount()
        {
            return _Count;
        }

        /// <summary>Appends the data; throws when it does not fit</summary>
        public void Write(byte[] data)
        {
            if (_Count + data.Length > _Buffer.Length)
            {
                throw new InvalidOperationException("FIFOQueue overflow");
            }
            int tail = (_Head + _Count) % _Buffer.Length;
            int first = Math.Min(data.Length, _Buffer.Length - tail);
            Array.Copy(data, 0, _Buffer, tail, first);
            Array.Copy(data, first, _Buffer, 0, data.Length - first);
            _Count += data.Length;
        }

        /// <summary>Removes and returns the oldest nCount bytes</summary>
        public byte[] Read(int nCount)
        {
            byte[] data = new byte[nCount];
            int first = Math.Min(nCount, _Buffer.Length - _Head);
            Array.Copy(_Buffer, _Head, data, 0, first);
            Array.Copy(_Buffer, 0, data, first, nCount - first);
            _Head = (_Head + nCount) % _Buffer.Length;
            _Count -= nCount;
            return data;
        }

        public void Clear()
        {
            _Head = 0;
            _Count = 0;
        }
    }
}
