// Stands in for Livet's WindowActionMessage (Livet is not served by any registry here): a small replacement.
namespace Livet.Messaging.Windows
{
    /// <summary>
    /// Asks the listening window to run the action (close itself).
    /// </summary>
    public class WindowActionMessage : InteractionMessage
    {
        public WindowActionMessage(string messageKey, WindowAction action)
            : base(messageKey)
        {
            Action = action;
        }

        public WindowAction Action { get; private set; }
    }
}
