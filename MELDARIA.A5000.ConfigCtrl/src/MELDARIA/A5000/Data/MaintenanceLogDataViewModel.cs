/*
 * Wraps a maintenance log data object for display, passing its text fields and counter through
 * read-only and deriving a numeric event type, a send/receive flag and a startup flag from its
 * event kind and contents text. When the data object reports an EventKind change, the derived
 * properties are re-announced so bound views refresh.
 */
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data
{
    public class MaintenanceLogDataViewModel : DataViewModelBase
    {
        public MaintenanceLogDataViewModel(MaintenanceLogDataObj objData) : base(objData)
        { }

        /// <summary>
        /// The as-cast yields null if _data is not a MaintenanceLogDataObj, so every property below
        /// would then throw a NullReferenceException on access.
        /// </summary>
        MaintenanceLogDataObj DataObj
        { 
            get
            {
                return (_data as MaintenanceLogDataObj);
            }
        }

        public string TimeText
        {
            get
            { 
                return DataObj.TimeText;
            }
        }

        public int EventType
        {
            get
            {
                return (int)DataObj.EventKind;
            }
        }

        public string EventText
        {
            get
            {
                return DataObj.EventText;
            }
        }


        public string ContentsText
        {
            get
            { 
                return DataObj.ContentsText;
            }
        }

        public uint Counter
        {
            get
            {
                return DataObj.Counter;
            }
        }

        public string StatusTimeText
        {
            get
            {
                return DataObj.StatusTimeText;
            }
        }

        public bool? IsSEND
        {
            get
            {
                // Only external control command entries are classified, and the length check keeps
                // Substring from throwing on contents shorter than four characters; "SEND ..."
                // gives true, "RECV ..." false, anything else null.
                if( DataObj.EventKind == LogEventKind.ExtControlCommand && ContentsText.Length >= 4 )
                {
                    string strCmd = ContentsText.Substring(0, 4);
                    if (strCmd == "RECV")
                        return false;
                    else if (strCmd == "SEND")
                        return true;
                }

                return null;
            }
        }

        public bool IsSystemStartup
        {
            get
            {
                // An exact, case-sensitive match of the whole contents text against the
                // ToStringExt form of System_Startup.
                if (DataObj.EventKind == LogEventKind.System && ContentsText == LogSystemEvent.System_Startup.ToStringExt())
                    return true;

                return false; 
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // The three properties computed from EventKind are raised under their own names, since
            // the data object reports the change only as EventKind.
            if( e.PropertyName == "EventKind" )
            {
                OnPropertyChanged("EventType");
                OnPropertyChanged("IsSEND");
                OnPropertyChanged("IsSystemStartup");
            }
        }
    }
}
