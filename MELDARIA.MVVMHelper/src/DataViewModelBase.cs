using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// Base of the view models over one data model: handles the changes notified by the model.
    /// </summary>
    public class DataViewModelBase : ViewModelBase
    {
        protected DataModelBase _data;

        protected DataViewModelBase(DataModelBase data)
        {
            _data = data;
            if (_data != null)
            {
                _data.PropertyChanged += DataModel_NotifyPropertyChanged;
            }
        }

        /// <summary>
        /// Raises the model's changed property again on this view model.
        /// </summary>
        public virtual void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        internal override void ReleaseBase()
        {
            if (_data != null)
            {
                _data.PropertyChanged -= DataModel_NotifyPropertyChanged;
            }
        }
    }
}
