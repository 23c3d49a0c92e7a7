/*
 * Holds which main view is shown, starting at Flow, and raises a change notification on every set,
 * even when the value is the same.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class MainViewKindStatusObj : DataModelBase
    {
        private MainViewKind _ViewKind;
        public MainViewKind ViewKind
        {
            get { return _ViewKind; }
            set
            {
                _ViewKind = value;
                this.OnNotifyPropertyChanged("ViewKind");
            }
        }

        public MainViewKindStatusObj()
        {
            try
            {
                // Assigns the field rather than the property, so construction raises no
                // notification.
                this._ViewKind = MainViewKind.Flow;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
    }
}
