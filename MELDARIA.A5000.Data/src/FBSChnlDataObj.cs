/*
 * EQ channel with seven feedback suppression points, created as FBSPointDataObj through the
 * CreateEQPoint override. It adds a channel-wide dynamic mode flag, which reads true when any
 * point is in dynamic mode and sets all points when written. The flag's notification is raised
 * again whenever a point reports a change. Clearing dynamic filters goes to the device when
 * DataDynamic reports online; otherwise the non-guarded points are cleared locally.
 */
using System;
using System.Linq;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using System.Windows;

namespace MELDARIA.A5000.Data
{
    [Serializable]
    public class FBSChnlDataObj : EQChnlDataObj
    {
        #region// member variable (constant) //

        #endregion // member variable (constant) //

        #region// member variable //

        #endregion // member variable //

        #region// constructor/destructor //
        public FBSChnlDataObj(BoxEntity entBox)
            : base(entBox, 7)
        {

        }
        #endregion // constructor/destructor //

        #region// public property //
        public bool IsDynamicModeOn
        {
            get
            {
                bool bIsDynamicModeOn = false;
                // The explicit cast in foreach relies on CreateEQPoint having built only FBS
                // points; any other point type throws InvalidCastException.
                foreach ( FBSPointDataObj fbsPoint in this.EQPointList )
                {
                    if ( fbsPoint.IsDynamicModeOn )
                    {
                        bIsDynamicModeOn = true;
                        break;
                    }
                }
                return ( bIsDynamicModeOn );
            }
            set
            {
                foreach ( FBSPointDataObj fbsPoint in this.EQPointList )
                {
                    fbsPoint.IsDynamicModeOn = value;
                }
                OnNotifyPropertyChanged( "IsDynamicModeOn" );
            }
        }
        #endregion // public property //

        #region// event handler //
        public override void eqPoint_PropertyChanged( object sender , System.ComponentModel.PropertyChangedEventArgs e )
        {
            try
            {
                // Base forwarding runs first, and then the dynamic mode name is added.
                base.eqPoint_PropertyChanged( sender , e );

                if ( e.PropertyName == "IsDynamicModeOn" )
                {
                    this.OnNotifyPropertyChanged( "IsDynamicModeOn" );
                }
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }
        #endregion // event handler //

        #region// private method //
        protected override void InitializeEQPoint()
        {
            base.InitializeEQPoint();
            // Raised after base initialization, so bindings read the flag once all points are set
            // up.
            this.OnNotifyPropertyChanged( "IsDynamicModeOn" );
        }

        protected override EQPointDataObj CreateEQPoint( int nOrder )
        {
            return ( new FBSPointDataObj( this.BoxEntity , nOrder ) );
        }
        #endregion // private method //

        #region// public method //

        public void ClearAllDynamicFilter()
        {
            // When online, the request goes to the device for this box's channel number and local
            // data is not changed here. When offline, the local clear runs at once.
            if ( DataDynamic.IsOnline )
                DataDynamic.Instance.FBSClearRequest( this.BoxEntity.ChInfo.ChNo );
            else
                ClearAllDynamicData();
        }

        /// <summary>Check whether the parameters have been changed.</summary>
        public bool HasParameter()
        {
            // Stops at the first point that reports a changed parameter.
            bool bHasParameter = false;
            foreach ( FBSPointDataObj eqPoint in this.EQPointList )
            {
                if ( eqPoint.HasParameterFBSFilterPoint )
                {
                    bHasParameter = true;
                    break;
                }
            }

            return ( bHasParameter );
        }

        public override void PasteData( object objClipBoardData )
        {
            if ( this.IsProtected )
            {
                return;
            }

            FBSChnlDataObj objSourceChnlData = objClipBoardData as FBSChnlDataObj;
            if ( objSourceChnlData != null )
            {
                foreach ( FBSPointDataObj objSourceData in objSourceChnlData.EQPointList )
                {
                    FBSPointDataObj objReceiveData = this.GetEQPoint( objSourceData.Order ) as FBSPointDataObj;
                    if ( objReceiveData != null )
                    {
                        // Guarded source points are pasted in full with grouping action off. Any
                        // other target point is cleared unless it is the same object as the
                        // source, and only its dynamic mode flag is copied.
                        if ( objSourceData.IsGuard )
                        {
                            objReceiveData.PasteEQPointData( objSourceData , false );
                        }
                        else
                        {
                            if ( objReceiveData.Equals( objSourceData ) != true )
                                objReceiveData.ClearData();
                            objReceiveData.IsDynamicModeOn = objSourceData.IsDynamicModeOn;
                        }
                    }
                }

                OnNotifyPropertyChanged( "IsDynamicModeOn" );
            }
        }

        public override void ClearData()
        {
            if ( this.IsProtected )
            {
                return;
            }

            // Recalc rebuilds FqQuals from the current coefficients before the points are cleared.
            Recalc();

            foreach ( FBSPointDataObj fbsPoint in this.EQPointList )
            {
                fbsPoint.ClearData();
            }

            OnNotifyPropertyChanged( "IsDynamicModeOn" );
        }
        private void ClearAllDynamicData()
        {
            if ( this.IsProtected ) { return; }

            Recalc();

            foreach ( FBSPointDataObj fbsPoint in this.EQPointList )
            {
                // Guarded points keep their settings and only recalculate coefficients; all others
                // are cleared.
                if ( fbsPoint.IsGuard )
                {
                    fbsPoint.RecalcCoef();
                }
                else
                {
                    fbsPoint.ClearData();
                }
            }
            OnNotifyPropertyChanged( "IsDynamicModeOn" );
        }

        #endregion // public method //
    }
}
