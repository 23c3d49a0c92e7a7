// Stands in for Livet's InteractionMessenger (Livet is not served by any registry here): a small replacement.
using System;
using System.Threading.Tasks;

namespace Livet.Messaging
{
    /// <summary>
    /// Carries messages from a view model to the views that listen on its Raised event
    /// (Livet.Behaviors.MessengerListener does so for a window).
    /// </summary>
    public class InteractionMessenger
    {
        public event EventHandler<InteractionMessageRaisedEventArgs> Raised;

        /// <summary>
        /// Hands the message to the listeners and returns when they have acted on it.
        /// </summary>
        public void Raise(InteractionMessage message)
        {
            EventHandler<InteractionMessageRaisedEventArgs> handler = Raised;
            if (handler != null)
            {
                handler(this, new InteractionMessageRaisedEventArgs(message));
            }
        }

        /// <summary>
        /// Hands the message to the listeners from a worker thread, so the caller does not wait
        /// (for example while a modal window that the message opens stays open).
        /// </summary>
        public void RaiseAsync(InteractionMessage message)
        {
            Task.Run(() => Raise(message));
        }
    }

    public class InteractionMessageRaisedEventArgs : EventArgs
    {
        public InteractionMessageRaisedEventArgs(InteractionMessage message)
        {
            Message = message;
        }

        public InteractionMessage Message { get; private set; }
    }
}
