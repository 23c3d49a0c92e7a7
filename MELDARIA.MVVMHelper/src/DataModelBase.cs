using System;
using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// Base of the data models: raises PropertyChanged for the view models that listen.
    /// </summary>
    [Serializable]
    public class DataModelBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnNotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
