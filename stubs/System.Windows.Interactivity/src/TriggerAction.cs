// Stands in for System.Windows.Interactivity's TriggerAction<T> (the Blend SDK library is not served
// by any registry here): a small replacement.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger runs; Invoke receives the trigger's parameter (the event args).
    /// A Freezable, so that bindings on the action see the data context of the element it sits on.
    /// </summary>
    public abstract class TriggerAction : Freezable
    {
        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// An action for elements of type T.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
    }
}
