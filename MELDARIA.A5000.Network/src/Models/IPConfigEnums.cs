namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// DHCP種別(検索応答のDHCPバイト: 0x00 非サポート、0x01 OFF、0x02 ON、0x03 ON2)
    /// </summary>
    public enum DHCPMODE
    {
        DHCP_UNSUP = 0x00,
        DHCP_OFF = 0x01,
        DHCP_ON_1 = 0x02,
        DHCP_ON_2 = 0x03,
    }

    /// <summary>
    /// ネットワーク設定書き込み制御要求の命令
    /// </summary>
    public enum CTRLCMD : byte
    {
        CC_RESET = 0x00,
        CC_TEST_START = 0x01,
        CC_TEST_STOP = 0x02,
    }

    /// <summary>
    /// ネットワーク設定書き込み制御応答の実行結果
    /// </summary>
    public enum CTRLSTATUS : byte
    {
        CSOK = 0x00,
        CSFORBIDDEN = 0x01,
    }

    /// <summary>
    /// ネットワーク設定書き込み応答の実行結果
    /// </summary>
    public enum WRITESTATUS : byte
    {
        WSOK = 0x00,
        WSNG = 0x01,
        WSDISABLED = 0x02,
    }
}
