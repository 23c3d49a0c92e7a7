/*
 * Holds one unit's network settings, parsed from a received configuration reply, and serializes
 * edited settings back into a write packet. The parsing constructor reads fixed byte offsets,
 * looks up the mask of the local PC address it was given, and sets IsEnable by comparing the
 * unit's addresses with that local network. The second constructor builds a placeholder for a bare
 * host address. CreateWritePacket uses its own shorter layout, so offsets differ between the two
 * directions.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Views;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Properties;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 通信で使用する機器情報
    /// </summary>
    public class TOAIPCFG
    {
        #region //  インスタンス変数

        /// <summary>
        /// This is the raw stored gateway; the DefaultGW getter filters it against SubnetMask
        /// before returning it.
        /// </summary>
        private IPAddress m_ipaDefaultGW;
        #endregion

        #region //  コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ipaLocal">インスタンスを生成したPCのIPアドレス</param>
        /// <param name="aryBuffer">設定受信データ</param>
        public TOAIPCFG(IPAddress ipaLocal, Byte[] aryBuffer)
        {
            try
            {
                LocalAddress = ipaLocal;
                // The local address must be an IPv4 address on an Ethernet or Wi-Fi adapter of
                // this PC. Any exception here or below, including a too-short buffer, is logged
                // and replaced by a generic received-data error.
                UnicastIPAddressInformation uniIpInfo = GetUnicastIPAddressInformation(ipaLocal);
                LocalSubnetMask = uniIpInfo.IPv4Mask;

                // From offset 7 the reply holds a write-protect flag, a 6-byte MAC, the DHCP mode,
                // IP, mask, gateway, a DNS flag, two DNS servers, a 2-byte port and three 32-byte
                // UTF-8 names ending at offset 133, so the buffer needs at least 134 bytes.
                WriteProtected = (aryBuffer[7] != 0x00);

                Byte[] b = new Byte[8];
                // The six MAC bytes fill the low six bytes of an 8-byte big-endian value; for
                // example, 00 11 22 33 44 55 becomes 0x001122334455 after the little-endian
                // reverse.
                Array.Copy(aryBuffer, 8, b, 2, 6);
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(b);
                MACAddress = BitConverter.ToUInt64(b, 0);

                // Unknown mode bytes fall back to DHCP_UNSUP, the same as 0x00.
                switch (aryBuffer[14])
                {
                    case 0x00:
                        DHCPMode = DHCPMODE.DHCP_UNSUP;
                        break;
                    case 0x01:
                        DHCPMode = DHCPMODE.DHCP_OFF;
                        break;
                    case 0x02:
                        DHCPMode = DHCPMODE.DHCP_ON_1;
                        break;
                    case 0x03:
                        DHCPMode = DHCPMODE.DHCP_ON_2;
                        break;
                    default:
                        DHCPMode = DHCPMODE.DHCP_UNSUP;
                        break;
                }

                // One 4-byte scratch array is refilled for each address field read below.
                Byte[] aryIPAddress = new Byte[4];
                Array.Copy(aryBuffer, 15, aryIPAddress, 0, 4);
                HostAddress = new IPAddress(aryIPAddress);

                Array.Copy(aryBuffer, 19, aryIPAddress, 0, 4);
                SubnetMask = new IPAddress(aryIPAddress);

                Array.Copy(aryBuffer, 23, aryIPAddress, 0, 4);
                // SubnetMask must be set before this, because the DefaultGW getter, which
                // CheckNetwork reads, masks the stored gateway with SubnetMask.
                DefaultGW = new IPAddress(aryIPAddress);

                DNSEnabled = (aryBuffer[27] != 0x00);

                Array.Copy(aryBuffer, 28, aryIPAddress, 0, 4);
                DNSPri = new IPAddress(aryIPAddress);

                Array.Copy(aryBuffer, 32, aryIPAddress, 0, 4);
                DNSSec = new IPAddress(aryIPAddress);

                // The port bytes are reversed in place, which changes the caller's buffer; they
                // are big-endian on the wire.
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(aryBuffer, 36, 2);
                WEBPort = BitConverter.ToUInt16(aryBuffer, 36);

                // Each name is a fixed 32-byte UTF-8 field padded with NUL characters, which
                // TrimEnd removes.
                ModelName = Encoding.UTF8.GetString(aryBuffer, 38, 32).TrimEnd('\0');
                Name = Encoding.UTF8.GetString(aryBuffer, 70, 32).TrimEnd('\0');
                SystemName = Encoding.UTF8.GetString(aryBuffer, 102, 32).TrimEnd('\0');

                // IsEnable needs both the local-network match and IPConfig.CheckIPAddress on the
                // unit's own address and mask.
                IsUpdated = false;
                // IPネットワーク不整合チェック
                IsEnable = CheckNetwork() && IPConfig.CheckIPAddress(HostAddress,SubnetMask);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw new Exception(Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TOAIPCFG(IPAddress argIPHostAddress)
        {
            HostAddress = argIPHostAddress;
            SubnetMask = IPAddress.Any;
            DefaultGW = IPAddress.Any;
            ModelName = "A-5000";
            IsUpdated = false;
            IsEnable = true;
        }
        #endregion

        #region //  プロパティ

        /// <summary>
        /// インスタンスを生成した際に渡されたIPアドレス
        /// </summary>
        /// <remarks>生成元PCのネットワークと適合しているか否かのチェック用</remarks>
        public IPAddress LocalAddress { get; private set; }

        /// <summary>
        /// インスタンスを生成した際に渡されたIPアドレスのサブネットマスク
        /// </summary>
        /// <remarks>生成元PCのネットワークと適合しているか否かのチェック用</remarks>
        public IPAddress LocalSubnetMask { get; private set; }
        /// <summary>
        /// Fexユニットの書込み禁止スイッチが書込み禁止状態か否か
        /// </summary>
        public Boolean WriteProtected { get; private set; }
        /// <summary>
        /// DHCPの観点から、各種アドレス等が変更可能か否か
        /// </summary>
        /// <remarks>DHCPベースでの設定変更は行わないため、書込み可能の場合「OFF」</remarks>
        public DHCPMODE DHCPMode { get; set; }
        /// <remarks>WPF上での表示にはMACAddressToStringConverter変換クラスの利用を想定</remarks>
        public UInt64 MACAddress { get; set; }
        /// <summary>
        /// Fexユニットの制御用IPアドレス
        /// </summary>
        public IPAddress HostAddress { get; set; }
        /// <summary>
        /// Fexユニットの制御用IPアドレスのサブネットマスク
        /// </summary>
        public IPAddress SubnetMask { get; set; }
        /// <summary>
        /// Fexユニットの制御用IPアドレスのサブネットワークに対するデフォルトゲートウェイ
        /// </summary>
        public IPAddress DefaultGW
        {
            get
            {
                // ホスト部が0の場合は未設定として扱う
                UInt32 nSubnet = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
                UInt32 nDefGW = BitConverter.ToUInt32(m_ipaDefaultGW.GetAddressBytes(), 0);
                if ((nDefGW & ~nSubnet) == 0)
                {
                    return IPAddress.Any;
                }
                return m_ipaDefaultGW;
            }
            set
            {
                m_ipaDefaultGW = value;
            }
        }
        /// <summary>
        /// DNSサーバの接続の有効性(※本ソフトでは使用しない)
        /// </summary>
        public Boolean DNSEnabled { get; private set; }
        public IPAddress DNSPri { get; private set; }
        public IPAddress DNSSec { get; private set; }
        /// <summary>
        /// WEB通信に使用するポート番号(※本ソフトでは使用しない)
        /// </summary>
        public UInt16 WEBPort { get; private set; }
        public String ModelName { get; set; }
        public String Name { get; private set; }
        public String SystemName { get; private set; }
        public Boolean IsUpdated { get; set; }
        /// <summary>
        /// IPネットワーク同一の状態か否か
        /// </summary>
        public Boolean IsEnable { get; private set; }
        #endregion

        #region //  パブリックメソッド

        public Byte[] CreateWritePacket()
        {
            // The write layout is MAC at 0-5, DHCP flag at 6, IP at 7-10, mask at 11-14, gateway
            // at 15-18, DNS at 19-26, port at 27-28, name at 29-60 and system name at 61-92.
            // Unused bytes stay zero, and the gateway goes through its getter, so one with a zero
            // host part is sent as 0.0.0.0.
            Byte[] aryPacket = new Byte[93];

            // MACアドレス(6Byte)
            Byte[] MACBytes = BitConverter.GetBytes(MACAddress);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(MACBytes);
            // The two high bytes of the big-endian ulong are skipped, so the six MAC bytes go out
            // in the order they were read.
            Array.Copy(MACBytes, 2, aryPacket, 0, 6);

            // DHCP (非サポートの場合のみ変更不可)
            Byte b = 0x00;
            // DHCP_UNSUP and DHCP_OFF send 0, while DHCP_ON_1, DHCP_ON_2 and any other value send
            // 1.
            switch(DHCPMode) {
                case DHCPMODE.DHCP_UNSUP: break;
                case DHCPMODE.DHCP_OFF:   break;
                default: b = 0x01; break;
            }
            aryPacket[6] = b;

            // IPアドレス
            Array.Copy(HostAddress.GetAddressBytes(), 0, aryPacket, 7, 4);
            // サブネットマスク
            Array.Copy(SubnetMask.GetAddressBytes(), 0, aryPacket, 11, 4);
            // ゲートウェイ
            Array.Copy(DefaultGW.GetAddressBytes(), 0, aryPacket, 15, 4);
            // DNS1(優先)
            Array.Copy(DNSPri.GetAddressBytes(), 0, aryPacket, 19, 4);
            // DNS2(次候補)
            Array.Copy(DNSSec.GetAddressBytes(), 0, aryPacket, 23, 4);
            // WEB ポート番号
            Byte[] aryWEBPort = BitConverter.GetBytes(WEBPort);
            // The port goes out big-endian, the same way it was read.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(aryWEBPort);
            Array.Copy(aryWEBPort, 0, aryPacket, 27, 2);

            // 機器名称
            Byte[] aryName = Encoding.UTF8.GetBytes(Name);
            // Names are copied at their full UTF-8 length with no truncation, so each must fit its
            // 32-byte field.
            Array.Copy(aryName, 0, aryPacket, 29, aryName.Length);
            // システム名称
            Byte[] arySystemName = Encoding.UTF8.GetBytes(SystemName);
            Array.Copy(arySystemName, 0, aryPacket, 61, arySystemName.Length);

            return aryPacket;
        }
        #endregion

        #region //  プライベートメソッド

        private UnicastIPAddressInformation GetUnicastIPAddressInformation(IPAddress ipAddress)
        {
            // GetLocalNICInfo returns null when no adapter holds the address; otherwise the first
            // matching IPv4 unicast entry, or null, is returned.
            NetworkInterface networkInterface = GetLocalNICInfo(ipAddress);
            UnicastIPAddressInformationCollection uniIpInfoList = networkInterface.GetIPProperties().UnicastAddresses;
            var query = uniIpInfoList.FirstOrDefault(ip => ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                                                        && ip.Address.Equals(ipAddress));
            return query;
        }

        private NetworkInterface GetLocalNICInfo(IPAddress ipAddress)
        {
            // スペックの関係上利用できる有線、無線
            var nicList = NetworkInterface.GetAllNetworkInterfaces().Where(item => 
                ((item.NetworkInterfaceType == NetworkInterfaceType.Ethernet) || (item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)));

            // The first Ethernet or Wi-Fi adapter that carries the address as an IPv4 unicast
            // address is returned; other adapter types are never searched.
            foreach (NetworkInterface n in nicList)
            {
                UnicastIPAddressInformationCollection uniIpInfoList = n.GetIPProperties().UnicastAddresses;
                foreach (UnicastIPAddressInformation uniIpInfo in uniIpInfoList)
                {
                    if (uniIpInfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                     && uniIpInfo.Address.Equals(ipAddress))
                    {
                        return n;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 現在のIPネットワークと適合しているか
        /// </summary>
        private Boolean CheckNetwork()
        {
            // A missing local address is treated as compatible.
            if (LocalAddress == null) return true;

            // All five addresses are compared as values from IPSettingDlg.GetValueOfIPAddress,
            // using DefaultGW's filtered value, so a gateway with a zero host part counts as 0 and
            // cannot fail the second rule.
            Int64 argUnitHostAddress = IPSettingDlg.GetValueOfIPAddress(HostAddress);
            Int64 argUnitSubnetMask = IPSettingDlg.GetValueOfIPAddress(SubnetMask);
            Int64 argUnitDefaultGW = IPSettingDlg.GetValueOfIPAddress(DefaultGW);

            Int64 argLocalNetAddress = IPSettingDlg.GetValueOfIPAddress(LocalAddress);
            Int64 argLocalSubnetMask = IPSettingDlg.GetValueOfIPAddress(LocalSubnetMask);

            // Under the PC's mask, the unit's host address must share the PC's network address.
            if ((argUnitHostAddress & argLocalSubnetMask) != (argLocalNetAddress & argLocalSubnetMask))
            {
                return false;
            }
            // 機器側のサブネットでPCと別ネットワークとなり、デフォルトゲートウェイが設定されている場合は不適合とする
            if (((argUnitHostAddress & argUnitSubnetMask) != (argLocalNetAddress & argUnitSubnetMask))
             && (argUnitDefaultGW != 0))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
