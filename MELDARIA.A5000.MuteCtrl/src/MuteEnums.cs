namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// Muteモード
    /// </summary>
    public enum MuteMode : int
    {
        /// <summary>
        /// Off
        /// </summary>
        Off = 0,
        /// <summary>
        /// Manual
        /// </summary>
        Manual,
        /// <summary>
        /// Auto
        /// </summary>
        Auto,
    }

    /// <summary>
    /// Input種別
    /// </summary>
    public enum InputTarget : int
    {
        /// <summary>
        /// Input1
        /// </summary>
        Input1 = 0,
        /// <summary>
        /// Input2
        /// </summary>
        Input2,
        /// <summary>
        /// Input3
        /// </summary>
        Input3,
        /// <summary>
        /// Input4
        /// </summary>
        Input4,
    }
}
