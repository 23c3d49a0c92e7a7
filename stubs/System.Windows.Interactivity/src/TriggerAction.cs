// Stands in for System.Windows.Interactivity's TriggerAction<T> (the Blend SDK library is not served
// by any registry here): a small replacement.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger runs; Invoke receives the trigger's parameter (the event args).
    /// </summary>
    public abstract class TriggerAction<T> : DependencyObject where T : DependencyObject
    {
        protected abstract void Invoke(object parameter);
    }
}
