#region namespace
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
#endregion namespace

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// Axis label view model of the EQ graph
    /// </summary>
    public class IndicatorViewModel : DataViewModelBase
    {
        #region local fields
        /// <summary>
        /// Graph size in pixels, supplied by SetGraphSize. It stays 0 until then, so the first
        /// layout puts every label at the origin.
        /// </summary>
        private double _dWidth;
        private double _dHeight;
        private ObservableCollection<IndTextBlockViewModel> _IndTextViewModels = new ObservableCollection<IndTextBlockViewModel>();
        #endregion local fields

        #region property
        /// <summary>
        /// get property what kind of axis was set.
        /// </summary>
        public GraphMinMaxMode AxisMode { get; private set; }

        /// <summary>
        /// helper Property
        /// </summary>
        private GraphMinMaxDataObj DataObj
        {
            get { return this._data as GraphMinMaxDataObj; }
        }

        /// <summary>
        /// get Label construct
        /// </summary>
        public ObservableCollection<IndTextBlockViewModel> IndTextViewModels
        {
            get { return this._IndTextViewModels; }
        }

        /// <summary>
        /// get bool value what is empty first labeltext
        /// </summary>
        public bool IsMinLabelTextEmpty { get; private set; }

        /// <summary>
        /// get bool value what is empty last labeltext
        /// </summary>
        public bool IsMaxLabelTextEmpty { get; private set; }

        /// <summary>
        /// get string value that is gank last labeltext to apply unitstring
        /// </summary>
        public string UnitText { get; private set; }
        #endregion property

        #region .ctor
        /// <summary>
        /// .ctor
        /// </summary>
        public IndicatorViewModel( GraphMinMaxMode nMode, GraphMinMaxDataObj objData )
            : base( objData )
        {
            try
            {
                // vertical, horizon etc.
                this.AxisMode = nMode;

                //
                //  Label Text space initialize
                //
                this.IsMinLabelTextEmpty = false;
                this.IsMaxLabelTextEmpty = false;
                this.UnitText = string.Empty;
                // Builds the labels now so that the collection is filled before it is first bound.
                this.RefreshGraphLabels( true );
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }

        /// <summary>
        /// .ctor
        /// </summary>
        public IndicatorViewModel( GraphMinMaxMode nMode, GraphMinMaxDataObj objData, bool bMinLabelTextEmpty, bool bMaxLabelTextEmpty, string strUnitText )
            : base( objData )
        {
            try
            {
                // vertical, horizon etc.
                this.AxisMode = nMode;

                //
                //  item refresh
                //
                this.IsMinLabelTextEmpty = bMinLabelTextEmpty;
                this.IsMaxLabelTextEmpty = bMaxLabelTextEmpty;
                this.UnitText = strUnitText;

                //
                //  Label Text space initialize
                //
                this.RefreshGraphLabels( true );
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }
        #endregion .ctor

        #region client event
        /// <summary>
        /// event hundle
        /// </summary>
        public override void DataModel_NotifyPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            try
            {
                // Any data change rebuilds all labels, because the range or step may have changed.
                base.DataModel_NotifyPropertyChanged( sender, e );

                //
                //  Refresh Labels
                //  Create Instance because scale setting has been done.
                //
                this.RefreshGraphLabels( true );
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
            }
        }
        #endregion client event

        #region package event
        /// <summary>
        /// EQWndView get graph physical size
        /// </summary>
        public void SetGraphSize( double dGraphWidth, double dGraphHeight )
        {
            // A size change only moves the existing labels. Their values stay the same, so they
            // are not rebuilt.
            this._dWidth = dGraphWidth;
            this._dHeight = dGraphHeight;

            //
            //  Layout Call
            //
            this.RefreshGraphLabels( false );
        }
        #endregion package event

        #region private method
        /// <summary>
        /// LabelCreation
        /// </summary>
        /// <param name="bRecreate">for implement of Create and Layout, prepare sentence.</param>
        private void RefreshGraphLabels( bool bRecreate )
        {
            //
            //  label setting
            //
            if ( bRecreate ) this.CreateLabel();

            //
            //  Layout 
            //
            this.LayoutLabel();

            // update UI
            this.OnPropertyChanged( "IndTextViewModels" );
        }

        /// <summary>
        /// Label Create
        /// this is for release of indicator label is accumulated when this.LabelViews.Clear() was not executed.
        /// </summary>
        private void CreateLabel()
        {
            // The list is cleared first. Without this, each refresh would add another full set of
            // labels to the old ones.
            if ( this._IndTextViewModels != null )
            {
                //Clear Labels
                this._IndTextViewModels.Clear();
            }

            if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL )
            {
                //
                //  Step value from min to max per graph divide pitch
                //
                List<double> freqGuide = EQFunc.GetFreqTextGuide( this.DataObj.Horz.dMin, this.DataObj.Horz.dMax );

                //
                //  vertical line label
                //
                foreach ( double freq in freqGuide )
                {
                    //
                    //  Register TailLabel into Container after to create and set positon.
                    //
                    IndTextBlockViewModel vmLabel = new IndTextBlockViewModel( freq, this.AxisMode );
                    this._IndTextViewModels.Add( vmLabel );
                }
            }
            else if ( this.AxisMode == GraphMinMaxMode.VERTICAL )
            {
                //
                //  Step value from min to max per graph divide pitch 
                //
                double dStep = this.DataObj.StepY;

                // Values go outward from 0 in steps of StepY: first downward to Vert.dMin, then
                // upward to Vert.dMax. Only values inside the range become labels.
                double dBelow = 0;
                while ( this.DataObj.Vert.dMin <= dBelow )
                {
                    if ( dBelow <= this.DataObj.Vert.dMax )
                    {
                        IndTextBlockViewModel vmLabel = new IndTextBlockViewModel( dBelow, this.AxisMode );
                        this._IndTextViewModels.Add( vmLabel );
                    }
                    dBelow -= dStep;
                }
                //
                //  UP ORDER
                //  frequency guide lines
                //
                double dAbove = dStep;
                while ( this.DataObj.Vert.dMax >= dAbove )
                {
                    if ( dAbove >= this.DataObj.Vert.dMin )
                    {
                        IndTextBlockViewModel vmLabel = new IndTextBlockViewModel( dAbove, this.AxisMode );
                        this._IndTextViewModels.Add( vmLabel );
                    }
                    dAbove += dStep;
                }
            }
            else if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL_LEVEL )
            {
                //
                //  Step value from min to max per graph divide pitch 
                //
                double dStep = this.DataObj.StepY;

                // Same stepping as VERT, but bounded by the horizontal range.
                double dBelow = 0;
                while ( this.DataObj.Horz.dMin <= dBelow )
                {
                    if ( dBelow <= this.DataObj.Horz.dMax )
                    {
                        //
                        //  Register TailLabel into Container after to create and set positon.
                        //
                        IndTextBlockViewModel vmLabel = new IndTextBlockViewModel( dBelow, this.AxisMode );
                        this._IndTextViewModels.Add( vmLabel );
                    }
                    dBelow -= dStep;
                }
                //
                //  UP ORDER
                //  frequency guide lines
                //
                double dAbove = dStep;
                while ( this.DataObj.Horz.dMax >= dAbove )
                {
                    if ( dAbove >= this.DataObj.Horz.dMin )
                    {
                        //
                        //  Register TailLabel into Container after to create and set positon.
                        //
                        IndTextBlockViewModel vmLabel = new IndTextBlockViewModel( dAbove, this.AxisMode );
                        this._IndTextViewModels.Add( vmLabel );
                    }
                    dAbove += dStep;
                }
            }

            // Needs at least one label when the min text is suppressed, and at least two when the
            // max text is. The flags act on whatever labels end up first and last after the two
            // loops.
            if ( this.IsMinLabelTextEmpty ) this._IndTextViewModels.First<IndTextBlockViewModel>().OverrideText = string.Empty;

            if ( this.IsMaxLabelTextEmpty )
            {
                this._IndTextViewModels.Last<IndTextBlockViewModel>().OverrideText = string.Empty;
                this._IndTextViewModels[this._IndTextViewModels.Count - 2].OverrideText = string.Empty;
            }
            else if ( this.UnitText != string.Empty )
                this._IndTextViewModels.Last<IndTextBlockViewModel>().OverrideText = this.UnitText;
        }

        /// <summary>
        /// Layout the labels.
        /// </summary>
        private void LayoutLabel()
        {
            foreach ( IndTextBlockViewModel vmLabel in this._IndTextViewModels )
            {
                //
                //  axis value
                //
                double dValue = vmLabel.Value;
                double dLabelHeight = 0, dTopOffset = 0, dLeftOffset = 0;
                Point ptOrg;
                if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL )
                {
                    //
                    //  Offset px value
                    //
                    ptOrg = this.GetGraphPoint( dValue, 0d );
                    // Every axis uses a 30 px label box. Vertical labels are raised 8 px so that
                    // the text sits centred on its grid line.
                    dLabelHeight = 30;
                    dTopOffset = 0;
                    dLeftOffset = ptOrg.X;
                }
                else if ( this.AxisMode == GraphMinMaxMode.VERTICAL )
                {
                    //
                    //  Offset px value
                    //
                    ptOrg = this.GetGraphPoint( 0d, dValue );
                    dLabelHeight = 30;
                    dTopOffset = ptOrg.Y - 8;
                    dLeftOffset = 0;
                }
                else if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL_LEVEL )
                {
                    //
                    //  Offset px value
                    //
                    ptOrg = this.GetGraphPoint( dValue, 0 );
                    dLabelHeight = 30;
                    dTopOffset = 0;
                    dLeftOffset = ptOrg.X;
                }

                //
                //  ポイントから矩形オブジェクトを作成する
                // 
                vmLabel.Recalc( dLabelHeight, dTopOffset, dLeftOffset );
            }
        }

        /// <summary>
        /// get conversion graph point
        /// </summary>
        private Point GetGraphPoint( double dX, double dY )
        {
            if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL )
            {
                return EQFunc.GetGraphPoint(
                            dX, dY, this.DataObj.Horz.dMin, this.DataObj.Horz.dMax,
                            0d, 1d,
                            new Rect( 0, 0, this._dWidth, this._dHeight ) );
            }
            else if ( this.AxisMode == GraphMinMaxMode.HORIZONTAL_LEVEL )
            {
                // Pixels per 1000 value units. For example, width 600 over a range of 100 gives
                // 6000. A value of 0 then lands at 6000*(0+80)/1000 - 15 = 465 px.
                double dVal = this._dWidth * 1000 / ( this.DataObj.Horz.dMax - this.DataObj.Horz.dMin );
                double dPoint = dVal * ( dX + 80 ) / 1000;

                // Moves the label 15 px left of its point. Y is always 0 because AMP labels sit in
                // a single row.
                return new Point( dPoint - 15, 0 );
            }
            // The VERT axis maps Y over the vertical range; X uses a dummy range of 0 to 1.
            return EQFunc.GetGraphPoint(
                        dX, dY, 0d, 1d,
                        this.DataObj.Vert.dMin, this.DataObj.Vert.dMax,
                        new Rect( 0, 0, this._dWidth, this._dHeight ) );
        }
        #endregion private method
    }
}
