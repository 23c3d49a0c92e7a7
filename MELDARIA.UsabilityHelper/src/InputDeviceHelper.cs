using System.Windows;
using System.Windows.Input;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// Position of an input event's device (touch, stylus or mouse).
    /// </summary>
    public static class InputDeviceHelper
    {
        public static Point GetDevicePointRelativeToMainWindow(InputEventArgs e)
        {
            return GetDevicePointRelativeToElement(e, Application.Current.MainWindow);
        }

        /// <summary>
        /// Events that carry no device position (keys, none) give the mouse position.
        /// </summary>
        public static Point GetDevicePointRelativeToElement(InputEventArgs e, IInputElement element)
        {
            TouchEventArgs te = e as TouchEventArgs;
            if (te != null)
            {
                return te.GetTouchPoint(element).Position;
            }

            StylusEventArgs se = e as StylusEventArgs;
            if (se != null)
            {
                return se.GetPosition(element);
            }

            MouseEventArgs me = e as MouseEventArgs;
            if (me != null)
            {
                return me.GetPosition(element);
            }

            return Mouse.GetPosition(element);
        }
    }
}
