// Stands in for Livet's TransitionMessage (Livet is not served by any registry here): a small replacement.
namespace Livet.Messaging
{
    /// <summary>
    /// Asks the listening view to open a window with the given view model as its DataContext.
    /// </summary>
    public class TransitionMessage : InteractionMessage
    {
        public TransitionMessage(ViewModel transitionViewModel, string messageKey)
            : base(messageKey)
        {
            TransitionViewModel = transitionViewModel;
        }

        public ViewModel TransitionViewModel { get; private set; }
    }
}
