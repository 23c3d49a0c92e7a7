/*
 * Holds the on/off state of one contact terminal, identified by its direction (input or output)
 * and its number, both fixed at construction. Bindings are notified when the state changes.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class ContactTerminalStatusObj : DataModelBase
    {
        public bool IsOutput { get; private set; }
        public int TerminalNo { get; private set; }

        private short _ContactStatus;
        /// <summary>
        /// コンタクトの状態。0=Off, 1=ON。他の値は設定しないのでShort型にしている。
        /// </summary>
        public short ContactStatus
        {
            get { return _ContactStatus; }
            set
            {
                short value2 = value;

                // Skips the notification when the value is unchanged, so repeated identical status
                // updates do not refresh the UI.
                if (this._ContactStatus == value2) return;
                this._ContactStatus = value2;
                this.OnNotifyPropertyChanged("ContactStatus");
            }
        }

        public ContactTerminalStatusObj(bool bOutput, int nTerminalNo)
        {
            try
            {
                this.IsOutput = bOutput;
                this.TerminalNo = nTerminalNo;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
    }
}
