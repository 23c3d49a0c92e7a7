// Stands in for Livet's InteractionMessage (Livet is not served by any registry here): a small replacement.
namespace Livet.Messaging
{
    /// <summary>
    /// A message raised on a messenger; the view listening for its key acts on it.
    /// </summary>
    public class InteractionMessage
    {
        public InteractionMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; private set; }
    }
}
