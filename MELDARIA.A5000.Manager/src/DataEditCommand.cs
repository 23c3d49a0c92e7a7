using System;
using System.Net.Sockets;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// The command codes fall into blocks, and each Query/Update pair differs by 0x10: 0x00–0x09
    /// pairs with 0x10–0x15, 0x20–0x25 with 0x30–0x35, and 0x40–0x45 with 0x50–0x55. There is no
    /// member for 0x43 or 0x53.
    /// </summary>
    public enum DataEditCommand 
    {
        QueryPCConnection = 0x00,                  // Query PC Connection
        QueryVersionNo = 0x01,                     // Query Version No.
        QueryEditStatus = 0x02,                    // Query Edit Status
        QueryPresetNo = 0x03,                      // Query Preset No.
        QueryFBSExecStatus = 0x04,                 // Query FBS Exec Status
        QueryMuteStatus = 0x05,                    // Query Mute Status
        QueryContactClosureStatus = 0x06,          // Query Contact Closure Status
        QueryUnitStatus = 0x07,                    // Query Unit Status
        QueryDIPSWStatus = 0x08,                   // Query DIPSW Status
        QueryTotalTime = 0x09,                     // Query Total Time
        UpdatePCConnection = 0x10,                 // Update PC Connection
        ExecuteStaticStore = 0x11,                 // Execute Static Store
        ExecuteStore = 0x12,                       // Execute Store
        UpdatePresetNo = 0x13,                     // Update Preset No.
        ExecuteFBSClear = 0x14,                    // Execute FBS Clear
        DisableEdit = 0x15,                        // Disable Edit
        QueryVolume = 0x20,                        // Query Volume
        QueryFilter = 0x21,                        // Query Filter
        QueryFBS = 0x22,                           // Query FBS
        QueryComp = 0x23,                          // Query Comp
        QueryGate = 0x24,                          // Query Gate
        QueryMute = 0x25,                          // Query Mute
        UpdateVolume = 0x30,                       // Update Volume
        UpdateFilter = 0x31,                       // Update Filter
        UpdateFBS = 0x32,                          // Update FBS
        UpdateComp = 0x33,                         // Update Comp
        UpdateGate = 0x34,                         // Update Gate
        UpdateMute = 0x35,                         // Update Mute
        QueryUnitName = 0x40,                      // Query Unit Name
        QueryControlPortNo = 0x41,                 // Query Control Port No
        QueryPrimaryReference = 0x42,              // Query Primary Reference
        QueryChannelName = 0x44,                   // Query Channel Name
        QueryPresetInfo = 0x45,                    // Query Preset Info
        UpdateUnitName = 0x50,                     // Update Unit Name
        UpdateControlPortNo = 0x51,                // Update Control Port No
        UpdatePrimaryReference = 0x52,             // Update Primary Reference
        UpdateChannelName = 0x54,                  // Update Channel Name
        UpdatePresetInfo = 0x55,                   // Update Preset Info
        QueryStoreDataFinalUpdateTime = 0x80,      // Query Store Data Final Update Time
        QueryStoreDataReadyForRecieve = 0x81,      // Query Store Data Ready For Recieve
        NotifyStoreDataRecieveComplete = 0x82,     // Notify Store Data Recieve Complete
        NotifyStoreDataSendComplete = 0x83,        // Notify Store Data Send Complete
        NotifyStoreDataSaveComplete = 0x84,        // Notify Store Data Save Complete
        QueryLogFileDataReadyForRecieve = 0x91,    // Query Log File Data Ready For Recieve
        NotifyLogFileDataRecieveComplete = 0x92,   // Notify Log File Data Recieve Complete
        /// <summary>
        /// These two values do not fit in the single header byte that DataEditMessageParser casts
        /// from. They also have no entry in that parser's record length table.
        /// </summary>
        QueryDataParam = 0x0101,                   // Query Data Param
        UpdateDataParam = 0x0102                   // Update Data Param
    }
}
