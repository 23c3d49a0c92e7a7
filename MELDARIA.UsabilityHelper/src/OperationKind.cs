namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// Kind of pointer or keyboard gesture handed on to an operation command.
    /// </summary>
    public enum OperationKind
    {
        LeftButtonDown,
        Down,
        Up,
        Move,
        MouseWheel,
        KeyDown,
        GotFocus,
        CTRL_CLICK,
        CTRL_DOUBLE_CLICK,
        SHIFT_CLICK,
    }
}
