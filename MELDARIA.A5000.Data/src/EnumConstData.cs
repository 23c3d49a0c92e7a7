/*
 * Declares the enumerations and one internal struct used across the data layer for device states,
 * logging categories, menus, parameter kinds, sync targets and graph range commands. None of it
 * has behaviour. Each enum member's integer comes from declaration order unless it is assigned, so
 * inserting or reordering members shifts the number behind every later member wherever these
 * values are cast to or from integers.
 */
namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// Members take 0, 1 and 2 in order, so OFF is the default value of an unset LEDState.
    /// </summary>
    public enum LEDState
    {
        OFF,
        EnableON,
        DisableON
    }

    public enum LevelArea
    { 
        /// <summary>
        /// Numbering starts at 1, so Output is 2 and the default value 0 matches neither member.
        /// </summary>
        Input = 1,
        Output
    }

    public enum LogEventKind
    {
        None,

        FrontPanelOperation,
        ContactInput,
        ZMOperation,
        ExtControlProtocol,
        ExtControlCommand,
        AutomuteWorking,
        System,
    }

    public enum LogFunction
    {
        LOWCUT,
        FBS,
        MONO,
        TONE,
        GAIN,
        TRIM,
        ARC,
        RECOUT,
        ASSIGN,
        FADER,
        PRESET,
        LOCK,
    }

    public enum LogSystemEvent
    {
        System_Startup,
        System_Reset,
        PC_Connected,
        PC_Disconnected,
        LOCAL_ON,
        LOCAL_OFF,
    }

    public enum MenuKind
    {
        ContactInputSetting,
        ContactOutputSetting,
        PortSetting,
        UnitNameSetting,
        PresetSetting,
        Maintenance,
    }

    public enum PARAMETER
    {
        FILTER,
        COMP,
        GATE,
        FBS,
        MUTE,
        VOLUME,
    }

    /// <summary>
    /// Values rise from None = 0 to High = 3, so comparing levels as integers follows declaration
    /// order.
    /// </summary>
    public enum ProtectionLevel
    {
        None,
        Low,
        Mid, 
        High
    }

    public enum QDispMode
    {
        QValueDecimal = 0,
        OctBandFraction,
        OctBandDecimal
    }

    public enum SWITCH_STATUS
    {
        OFF,
        ON,
    }

    public enum ManualMuteStatusInfoKind
    {
        OFF,
    }

    /// <summary>Contact terminal state, as ContactTerminalStatusObj.ContactStatus (0 = open, 1 = closed)</summary>
    public enum SigCondition
    {
        啓開 = 0,
        導通 = 1,
    }

    public enum ScaleMinMaxMode
    {
        MAX,
        MIN,
        STEP,
    }

    public enum StatusType
    {
        Unit,
        Memory
    }

    /// <summary>
    /// MainUnit is 0, so each PresetN member has the integer N, and Static1 is 17.
    /// </summary>
    public enum SyncItem
    {
        MainUnit,
        Preset1,
        Preset2,
        Preset3,
        Preset4,
        Preset5,
        Preset6,
        Preset7,
        Preset8,
        Preset9,
        Preset10,
        Preset11,
        Preset12,
        Preset13,
        Preset14,
        Preset15,
        Preset16,
        Static1,
    }

    public enum SyncStatus
    {
        Idle,
        CheckedSlot,
        NeedToSync,
        NoNeedToSync,
        FinalizingSync,
        CompleteBulkRX,
        CompleteSync,
    }

    public enum UNITBASE
    {
        UNITNAME,
        CTRLPORTNO,
        PRIMARY_REFERENCE,
    }

    public enum UnitCreatePurpose
    {
        New,
        Open,
        BulkReceive,
    }

    public enum XRangeCommand
    {
        INC_FREQ_MIN,
        DEC_FREQ_MIN,
        INC_FREQ_MAX,
        DEC_FREQ_MAX,
    }

    public enum YRangeCommand
    {
        INC_TOP,
        DEC_TOP,
        INC_BOTTOM,
        DEC_BOTTOM,
        INC_YSTEP,
        DEC_YSTEP,
    }

    /// <summary>
    /// Internal, so it is visible only inside this assembly; it holds five plain double fields with
    /// no constructor or logic.
    /// </summary>
    internal struct WAVEPARA
    {
        public double dFreq;
        public double coswt;
        public double cos2wt;
        public double sinwt;
        public double sin2wt;
    }
}
