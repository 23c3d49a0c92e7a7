/*
 * Turns device status replies into compressor meter values for one channel. ApplyStatusData
 * decodes three big-endian 32-bit integers into input peak, input RMS and gain reduction. Update
 * then clamps the reduction into the meter range and derives the post-compression peak and RMS
 * levels. The settings object given to AttachCompDataObj supplies the box-on state and output
 * gain; until one is attached, Update treats the box as off and the gain as 0 dB. Each property
 * setter raises a change notification, and ResetStatusData returns the meters to their floor.
 */
using System;
using System.Linq;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class CompRDStatusObj : DataModelBase , IDynamicData
    {
        #region// member variable (constant) //
        public const int MAX_METER_THRESH = 10; // [dB]
        /// <summary>
        /// Meter floor in dB. Reduction at or below it, and any post level whose pre level plus
        /// reduction falls below it, is pinned to this value.
        /// </summary>
        public const int MIN_METER_THRESH = -50; // [dB]

        #endregion // member variable (constant) //

        #region// member variable //
        private int _PrePeakLevel;
        private int _PostPeakLevel;
        private int _PreRMSLevel;
        private int _PostRMSLevel;
        /// <summary>
        /// Gain reduction in dB, which Update keeps between -50 and 0.
        /// </summary>
        private int _Reduction = 0;
        /// <summary>
        /// Compressor settings read by Update; null until AttachCompDataObj is called.
        /// </summary>
        private CompDataObj _DataObj;
        #endregion // member variable //

        #region// constructor/destructor //
        public CompRDStatusObj( ChannelInfo ci )
        {
            try
            {
                ChInfo = ci;
            }
            catch ( Exception e )
            {
                LoggingHelper.ErrorLog( e );
                throw e;
            }
        }
        #endregion // constructor/destructor //

        #region// public property //

        /// <summary>Channel information</summary>
        public ChannelInfo ChInfo
        {
            get;
            private set;
        }

        /// <summary>Peak level before compression [dBFS]</summary>
        public int PrePeakLevel
        {
            get
            {
                return ( _PrePeakLevel );
            }

            private set
            {
                _PrePeakLevel = value;
                this.OnNotifyPropertyChanged( "PrePeakLevel" );
            }
        }

        /// <summary>Peak level [dBFS] after compression</summary>
        public int PostPeakLevel
        {
            get
            {
                return ( _PostPeakLevel );
            }

            private set
            {
                _PostPeakLevel = value;
                this.OnNotifyPropertyChanged( "PostPeakLevel" );
            }
        }

        /// <summary>RMS level before compression [dBFS]</summary>
        public int PreRMSLevel
        {
            get
            {
                return ( _PreRMSLevel );
            }

            private set
            {
                _PreRMSLevel = value;
                this.OnNotifyPropertyChanged( "PreRMSLevel" );
            }
        }

        /// <summary>RMS level [dBFS] after compression</summary>
        public int PostRMSLevel
        {
            get
            {
                return ( _PostRMSLevel );
            }

            private set
            {
                _PostRMSLevel = value;
                this.OnNotifyPropertyChanged( "PostRMSLevel" );
            }
        }

        public int Reduction
        {
            get
            {
                return ( _Reduction );
            }

            private set
            {
                _Reduction = value;
                this.OnNotifyPropertyChanged( "Reduction" );
            }
        }
        #endregion // public property //

        #region// private method //
        /// <summary>
        /// Stores the new input levels first, because the box-on limit and both post-level
        /// calculations read PrePeakLevel and PreRMSLevel after they are set.
        /// </summary>
        private void Update( int nNewPeakLevel , int nNewRMSLevel , int nNewReduction )
        {
            bool bBoxOn = false;
            int nOutputGain = 0;

            if ( _DataObj != null )
            {
                bBoxOn = _DataObj.IsBoxOn;
                nOutputGain = Convert.ToInt32( _DataObj.CGain );
            }

            // Update indicator parameters.
            bool bChanged = false;

            if ( this.PrePeakLevel != nNewPeakLevel )
            {
                this.PrePeakLevel = nNewPeakLevel;
                bChanged = true;
            }

            if ( this.PreRMSLevel != nNewRMSLevel )
            {
                this.PreRMSLevel = nNewRMSLevel;
                bChanged = true;
            }

            // Suppression amount
            int nNewValue = nNewReduction;

            #region Gain Reduction
            if ( bBoxOn )
            {
                // With the box on, the reduction is held so it does not push the peak below -50
                // dB. For PrePeakLevel -20 the border is -30, so a reported -40 becomes -30. A pre
                // peak below -50 gives a positive border, and then no limit applies.
                int nBoarder = -( 50 + this.PrePeakLevel );

                if ( nBoarder <= 0 && nNewValue < nBoarder )
                {
                    nNewValue = nBoarder;
                }
            }
            #endregion

            #region Limit
            // The meter shows reduction as non-positive: +3 becomes 0 and -55 becomes -50.
            if ( nNewValue > 0 )
            {
                nNewValue = 0;
            }
            else if ( nNewValue <= CompRDStatusObj.MIN_METER_THRESH )
            {
                nNewValue = CompRDStatusObj.MIN_METER_THRESH;
            }
            #endregion

            if ( this.Reduction != nNewValue )
            {
                this.Reduction = nNewValue;
                bChanged = true;
            }


            #region Calculate peak level post COMP
            // Value after output gain
            int nPostPeakLevel;
            // Uses the reported reduction, not the limited Reduction value. Pre peak -20,
            // reduction -12 and output gain +3 give -29. Pre peak -45 with reduction -10 sums to
            // -55 and is pinned to -50 without adding gain.
            if ( this.PrePeakLevel + nNewReduction < CompRDStatusObj.MIN_METER_THRESH )
            {
                nPostPeakLevel = CompRDStatusObj.MIN_METER_THRESH;
            }
            else
            {
                nPostPeakLevel = this._PrePeakLevel + nNewReduction + nOutputGain;
            }

            if ( this.PostPeakLevel != nPostPeakLevel )
            {
                this.PostPeakLevel = nPostPeakLevel;
                bChanged = true;
            }
            #endregion

            #region Calculate peak level RMS
            int nPostRMSLevel;

            if ( this.PreRMSLevel + nNewReduction < CompRDStatusObj.MIN_METER_THRESH )
            {
                nPostRMSLevel = CompRDStatusObj.MIN_METER_THRESH;
            }
            else
            {
                // Unlike the peak path, output gain is not added to the RMS value.
                nPostRMSLevel = this.PreRMSLevel + nNewReduction;
            }

            if ( this.PostRMSLevel != nPostRMSLevel )
            {
                this.PostRMSLevel = nPostRMSLevel;
                bChanged = true;
            }
            #endregion
        }
        #endregion // private method //

        #region// public method //
        public void AttachCompDataObj( CompDataObj objData )
        {
            _DataObj = objData;
        }

        /// <summary>
        /// Reads four bytes at nIndex as a big-endian signed 32-bit value, reversing them on
        /// little-endian hosts. Throws if fewer than four bytes remain after nIndex.
        /// </summary>
        private static int ParseLevelData( byte[] aryData , int nIndex )
        {
            byte[] aryCopy = new byte[ 4 ];
            Array.Copy( aryData , nIndex , aryCopy , 0 , aryCopy.Length );

            if ( BitConverter.IsLittleEndian )
                Array.Reverse( aryCopy );

            return BitConverter.ToInt32( aryCopy , 0 );
        }

        public void ApplyStatusData( byte[] aryData )
        {
            // Levels arrive in tenths of a dB. Integer division truncates toward zero, so a raw
            // -305 becomes -30, and then -20 after the +10 offset. Reduction gets no offset, so a
            // raw -125 gives -12. The block must hold at least 14 bytes.
            int nPeakLevel = ( ParseLevelData( aryData , 2 ) / 10 ) + 10;
            int nRMSLevel = ( ParseLevelData( aryData , 6 ) / 10 ) + 10;
            int nReduction = ParseLevelData( aryData , 10 ) / 10;

            this.Update( nPeakLevel , nRMSLevel , nReduction );
        }

        public void ResetStatusData()
        {
            // Sets the values directly, bypassing Update, so each setter raises its notification
            // even when the value is unchanged.
            this.PrePeakLevel = -50;
            this.PostPeakLevel = -50;
            this.PreRMSLevel = -50;
            this.PostRMSLevel = -50;
            this.Reduction = 0;
        }
        #endregion // public method //
    }
}
