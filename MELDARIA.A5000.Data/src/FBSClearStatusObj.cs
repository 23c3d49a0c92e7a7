/*
 * Tracks the clear status of feedback suppression for one channel number. It builds the three-byte
 * query that asks for this status, and it marks the clear as Done when a reply is applied or the
 * status is reset. Status can be set publicly and notifies on every write.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class FBSClearStatusObj : DataModelBase , IDynamicData
    {
        #region// member variable //
        private FBS_CLEARSTATUS _Status;
        #endregion // member variable //

        #region// constructor/destructor //
        public FBSClearStatusObj( int nChNo )
        {
            try
            {
                ChNo = nChNo;
            }
            catch ( Exception e )
            {
                LoggingHelper.ErrorLog( e );
                throw e;
            }
        }
        #endregion // constructor/destructor //

        #region// public property //
        public int ChNo
        {
            get;
            private set;
        }

        public FBS_CLEARSTATUS Status
        {
            get
            {
                return ( _Status );
            }

            set
            {
                _Status = value;
                this.OnNotifyPropertyChanged( "Status" );
            }
        }
        #endregion // public property //

        #region// public method //
        /// <summary>Create query data array.</summary>
        public byte[] CreateQueryStatusDataArray()
        {
            // The bytes are 1, the channel number and 0. Convert.ToByte throws OverflowException
            // for a channel number outside 0 to 255.
            byte[] aryData = new byte[] {
                Convert.ToByte(1),
                Convert.ToByte(ChNo),
                Convert.ToByte(0)
            };

            return ( aryData );
        }

        /// <summary>Reflect status values.</summary>
        public void ApplyStatusData( byte[] aryData )
        {
            // The reply bytes are not read; any applied reply sets Done.
            Status = FBS_CLEARSTATUS.Done;
        }

        public void ResetStatusData()
        {
            Status = FBS_CLEARSTATUS.Done;
        }
        #endregion // public method //
    }
}
