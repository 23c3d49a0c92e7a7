/*
 * Exposes the shared document's auto-connect flag as a bindable status, reading it live on each
 * IsStatusOn access and raising PropertyChanged whenever the document signals AutoConnectChanged.
 */
using System.ComponentModel;
using System;

namespace MELDARIA.A5000.Manager
{
    public class AutoConnectStatusDataObj : MELDARIA.A5000.Data.IStatusNotifyDataObj, INotifyPropertyChanged
    {
        public AutoConnectStatusDataObj()
        {
            // The subscription is made once, at construction.
            A5000Document.GetDocument().AutoConnectChanged += new EventHandler(StatusDataObj_StatusChanged);
        }
        public bool IsStatusOn { get { return A5000Document.GetDocument().AutoConnect; } }
        private void StatusDataObj_StatusChanged(object sender, EventArgs e)
        {
            // The null check skips raising when no listener is attached.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsStatusOn"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
