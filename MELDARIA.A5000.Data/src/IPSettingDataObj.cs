/*
 * Keeps a device's IPv4 settings (address, mask, gateway and DHCP flag) as raw numbers, exposes
 * them as IPAddress values for binding, and persists them in a fixed binary layout. The properties
 * convert on each get and set through the two static helpers, while Read and Write move the raw
 * fields directly. The constructor loads defaults through InitializeData, so a new object already
 * holds a complete configuration before any Read.
 */
using System;
using System.Linq;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Net;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELDARIA.A5000.Data
{
    public class IPSettingDataObj : DataModelBase, IStaticData
    {
        private uint _IPADDRESS;
        private uint _SUBNETMASK;
        private uint _DEFAULTGW;
        private byte _DHCP;

        public IPAddress IPAddress
        {
            get { return UInt32ToIPAddress(this._IPADDRESS); }
            set
            {
                this._IPADDRESS = IPAddressToUInt32(value);
                this.OnNotifyPropertyChanged("IPAddress");
            }
        }

        public IPAddress SubnetMask
        {
            get { return UInt32ToIPAddress(this._SUBNETMASK); }
            set
            {
                this._SUBNETMASK = IPAddressToUInt32(value);
                this.OnNotifyPropertyChanged("SubnetMask");
            }
        }

        public IPAddress DefaultGateway
        {
            get { return UInt32ToIPAddress(this._DEFAULTGW); }
            set
            {
                this._DEFAULTGW = IPAddressToUInt32(value);
                this.OnNotifyPropertyChanged("DefaultGateway");
            }
        }

        public UInt32 DHCP
        {
            get { return this._DHCP; }
            set
            {
                // Convert.ToByte throws OverflowException for values above 255, so only 0 to 255
                // can be stored.
                this._DHCP = Convert.ToByte(value);
                this.OnNotifyPropertyChanged("DHCP");
            }
        }

        public IPSettingDataObj()
        {
            try
            {
                this.InitializeData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Puts the high byte first, so 0xC0A80E01 becomes 192.168.14.1. This is the inverse of
        /// IPAddressToUInt32.
        /// </summary>
        public static IPAddress UInt32ToIPAddress(UInt32 address)
        {
            return new IPAddress(new byte[]
	        {  
             (byte)((address >> 24) & 0xFF),
             (byte)((address >> 16) & 0xFF),
             (byte)((address >> 8) & 0xFF),
             (byte)((address >> 0) & 0xFF),
             });
        }

        public static UInt32 IPAddressToUInt32(IPAddress address)
        {
            byte[] bytes = new byte[4];
            bytes = address.GetAddressBytes();

            Array.Reverse(bytes); //ビッグエンディアンに直す
            return BitConverter.ToUInt32(bytes, 0);
        }

        #region IStaticData メンバー

        /// <summary>
        /// Reads 13 bytes: three UInt32 values, then one byte, in the same order Write uses. The
        /// fields are assigned directly, so no change notification is raised. The reader is not
        /// disposed, which keeps the stream open for whatever is read next.
        /// </summary>
        public void Read(Stream ms, uint nFileVersion)
        {
            BinaryReader br = new BinaryReader(ms);

            this._IPADDRESS = br.ReadUInt32();
            this._SUBNETMASK = br.ReadUInt32();
            this._DEFAULTGW = br.ReadUInt32();
            this._DHCP = br.ReadByte();
        }

        /// <summary>
        /// Writes the raw fields in little-endian order, as BinaryWriter does. Any change to this
        /// order must be mirrored in Read.
        /// </summary>
        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(this._IPADDRESS);
            bw.Write(this._SUBNETMASK);
            bw.Write(this._DEFAULTGW);
            bw.Write(this._DHCP);
        }

        public void InitializeData()
        {
            this.IPAddress = IPAddress.Parse("192.168.14.1");
            this.SubnetMask = IPAddress.Parse("255.255.255.0");
            this.DefaultGateway = IPAddress.Parse("0.0.0.0");
            this.DHCP = 1;
        }

        #endregion
    }
}
