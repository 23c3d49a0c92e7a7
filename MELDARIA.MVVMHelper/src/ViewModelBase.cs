using System;
using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// Base of the view models: property change notification and the dispose pattern.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        protected bool _IsDisposed;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs OnDispose(true) once. The base's own release runs here, so it also runs when an
        /// override does not call base.OnDispose.
        /// </summary>
        public void Dispose()
        {
            if (!_IsDisposed)
            {
                OnDispose(true);
                ReleaseBase();
                _IsDisposed = true;
            }
        }

        protected virtual void OnDispose(bool bDisposing)
        {
        }

        internal virtual void ReleaseBase()
        {
        }
    }
}
