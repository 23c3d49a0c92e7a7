// Stands in for Livet's ViewModel (Livet is not served by any registry here): a small replacement.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Livet.Messaging;

namespace Livet
{
    /// <summary>
    /// View model base: property change notification and the messenger its view listens to.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        private readonly InteractionMessenger _messenger = new InteractionMessenger();

        public event PropertyChangedEventHandler PropertyChanged;

        public InteractionMessenger Messenger
        {
            get
            {
                return _messenger;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the property named by the expression, as in () => Name.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                string propertyName = ((MemberExpression)propertyExpression.Body).Member.Name;
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
