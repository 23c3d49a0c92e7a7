// Stands in for Livet's WindowAction (Livet is not served by any registry here): a small replacement.
namespace Livet.Messaging.Windows
{
    public enum WindowAction
    {
        Close,
    }
}
