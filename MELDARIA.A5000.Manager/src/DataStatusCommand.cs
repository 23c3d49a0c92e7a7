using System.Net.Sockets;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// The 0x10–0x15 Change codes follow the same order as DataEditCommand's 0x30–0x35 Update
    /// codes: Volume, Filter, FBS, Comp, Gate, Mute.
    /// </summary>
    public enum DataStatusCommand
    {
        QueryAlive = 0x00,          //Query Alive
        ChangePresetNo = 0x01,      //Change Preset No.
        NotifyFBSClear = 0x02,      //Notify FBS Clear
        LevelStatus = 0x03,         //Level Status
        CompReductionStatus = 0x04, //Comp Reduction Status
        GateStatus = 0x05,          //Gate Status
        ContactStatus = 0x06,       //Contact Status
        UnitStatus = 0x07,          //Unit Status
        DIPSWStatus = 0x08,         //DIPSW Status
        MuteStatus = 0x09,          //Mute Status
        RealTimeLog = 0x0A,         //Real Time Log

        ChangeVolume = 0x10,        //Change Volume
        ChangeFilter = 0x11,        //Change Filter
        ChangeFBS = 0x12,           //Change FBS
        ChangeComp = 0x13,          //Change Comp
        ChangeGate = 0x14,          //Change Gate
        ChangeMute = 0x15,          //Change Mute

        EnableNotifyChangeFBS = 0x20 //Enable Notify Change FBS
    }
}
