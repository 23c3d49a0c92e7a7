/*
 * Base for an EQ channel that owns a set of EQ points and keeps a combined filter in FqQuals. The
 * constructor asks the overridable CreateEQPoint for each index. SetupEQPoint subscribes the
 * channel to that point's events and adds it, and InitializeEQPoint rebuilds the combined
 * coefficients before each point initializes its parameters. After that, points call back through
 * their events: add and subtract requests update FqQuals, an active-point change turns the other
 * points off and raises NotifyActiveEQPointChanged, and property changes are re-raised on the
 * channel. ProtectionLevel and GroupingNo are read from the first point and written to every
 * point, while paste and clear pass through to points matched by order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using System.Windows;


namespace MELDARIA.A5000.Data
{
    [Serializable]
    public abstract class EQChnlDataObj : ErrorCheckDataModelBase, IBoxDataObjBase, ICopyPasteData, ICopyPasteEQChnlData
    {
        #region// member variable (constant) //
        #endregion // member variable (constant) //

        #region// member variable //
        /// <summary>
        /// Points in creation order. When CreateEQPoint returns a point for every index, index i
        /// holds the point created with order i, which PasteEQChnlData and ChangeActivePoint(int)
        /// rely on.
        /// </summary>
        private List<EQPointDataObj> _lstEQPoint = new List<EQPointDataObj>();
        #endregion // member variable //

        #region// constructor/destructor //
        /// <summary>
        /// CreateEQPoint is virtual and is called here, so a derived override runs before the
        /// derived constructor body. With nPointNum zero or less the list stays empty and
        /// InitializeEQPoint is skipped.
        /// </summary>
        public EQChnlDataObj( BoxEntity entBox , int nPointNum )
        {
            try
            {
                BoxEntity = entBox;

                if ( nPointNum <= 0 )
                    return;

                // Create EQPoints specific to each channel
                for ( int i = 0 ; i < nPointNum ; i++ )
                {
                    EQPointDataObj objEQPointData = CreateEQPoint( i );
                    // A null from CreateEQPoint skips that index, so later points sit at a lower
                    // index than the order they were created with.
                    if ( objEQPointData != null )
                    {
                        // Add EQPoint with event linked to channel
                        SetupEQPoint( objEQPointData );
                    }
                }


                InitializeEQPoint();

            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
                throw err;
            }
        }

        /// <summary>
        /// The finalizer and Close share the _bClosed guard, so the list is cleared at most once.
        /// </summary>
        ~EQChnlDataObj()
        {
            Close();
        }

        protected bool _bClosed = false;
        public void Close()
        {
            if ( !_bClosed )
            {
                // After this the list is empty, and the properties that read the first point
                // throw.
                EQPointList.Clear();
                _bClosed = true;
            }
        }
        #endregion // constructor/destructor //

        #region// public property //
        public BoxEntity BoxEntity
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the level of protection.
        /// </summary>
        public ProtectionLevel ProtectionLevel
        {
            // Reads the first point only, so the channel needs at least one point; an empty list
            // throws ArgumentOutOfRangeException.
            get
            {
                EQPointDataObj QPoint = this.EQPointList[ 0 ];
                return QPoint.ProtectionLevel;
            }
            set
            {
                foreach ( SPDataObjBase objSPDataBase in this.EQPointList )
                {
                    objSPDataBase.ProtectionLevel = value;
                }

                OnNotifyPropertyChanged( "ProtectionLevel" );
                OnNotifyPropertyChanged( "IsProtected" );
            }
        }

        /// <summary>
        /// Returns false here, so the protection checks in PasteData, ClearData and IsEnablePaste
        /// do not return early in this class.
        /// </summary>
        public bool IsProtected
        {
            get
            {
                return ( false );
            }
        }

        /// <summary>
        /// Read from the first point, like ProtectionLevel; writing applies the number to every
        /// point.
        /// </summary>
        public virtual int GroupingNo
        {
            get
            {
                EQPointDataObj QPoint = this.EQPointList[ 0 ];
                return QPoint.GroupingNo;
            }

            set
            {
                foreach ( SPDataObjBase objSPDataBase in this.EQPointList )
                {
                    objSPDataBase.GroupingNo = value;
                }
                OnNotifyPropertyChanged( "GroupingNo" );
            }
        }

        #region// Filter, frequency response, and radar chart //
        public IList<EQPointDataObj> EQPointList
        {
            get
            {
                return ( _lstEQPoint );
            }
        }

        /// <summary>
        /// Not serialized, so after deserialization the field is null and the getter creates an
        /// empty FqQuals on first use.
        /// </summary>
        [NonSerialized]
        private FqQuals _FqQuals = null;
        public FqQuals FqQuals
        {
            get
            {
                if ( _FqQuals == null )
                    _FqQuals = new FqQuals();

                return ( _FqQuals );
            }
        }
        #endregion // Filter, frequency response, and radar chart //

        /// <summary>Returns the number of points in the channel.</summary>
        public int EQPointNum
        {
            get
            {
                return ( this.EQPointList.Count );
            }
        }

        /// <summary>
        /// Stored in the EQSettings singleton, so the mode is shared by every channel, while only
        /// this channel raises the notification.
        /// </summary>
        public QDispMode QDispMode
        {
            get
            {
                return ( EQSettings.GetInstance().QDispMode );
            }
            set
            {
                EQSettings.GetInstance().QDispMode = value;
                OnNotifyPropertyChanged( "QDispMode" );
            }
        }
        #endregion // public property //

        #region// event handler //
        /// <summary>
        /// The field attribute keeps subscribed handlers out of serialization.
        /// </summary>
        [field:NonSerialized]
        public event EventHandler DataDisposed;
        /// <summary>
        /// Re-raises a point's disposal with the channel as sender. Exceptions from handlers are
        /// logged, not rethrown.
        /// </summary>
        protected void eqPoint_DataDisposed( object sender , EventArgs e )
        {
            try
            {
                if ( DataDisposed != null )
                {
                    DataDisposed( this , e );
                }
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }

        /// <summary>
        /// A sender that is not an EQPointDataObj becomes null, and AddCoef then does nothing.
        /// </summary>
        protected void eqPoint_AddCoef( object sender , EventArgs e )
        {
            try
            {
                AddCoef( sender as EQPointDataObj );
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }

        protected void eqPoint_SubCoef( object sender , EventArgs e )
        {
            try
            {
                SubCoef( sender as EQPointDataObj );
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }

        protected void eqPoint_IsActiveChanged( object sender , EventArgs e )
        {
            try
            {
                EQPointDataObj objEQPointData = sender as EQPointDataObj;
                if ( objEQPointData != null )
                {
                    ChangeActivePoint( objEQPointData );
                }
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }



        [field:NonSerialized]
        public event EventHandler<NotifyActiveEQPointChangedEventArgs> NotifyActiveEQPointChanged;
        /// <summary>
        /// GroupingNo is checked on its own, and ProtectionLevel also refreshes the derived
        /// IsProtected. The method is virtual so derived channels can forward extra names after
        /// calling this base.
        /// </summary>
        public virtual void eqPoint_PropertyChanged( object sender , System.ComponentModel.PropertyChangedEventArgs e )
        {
            try
            {
                if ( e.PropertyName == "GroupingNo" )
                {
                    this.OnNotifyPropertyChanged( "GroupingNo" );
                }
                if ( e.PropertyName == "ProtectionLevel" )
                {
                    this.OnNotifyPropertyChanged( "ProtectionLevel" );
                    this.OnNotifyPropertyChanged( "IsProtected" );
                }
                else if ( e.PropertyName == "IsSafeTarget" )
                {
                    this.OnNotifyPropertyChanged( "IsSafeTarget" );
                }
            }
            catch ( Exception err )
            {
                LoggingHelper.ErrorLog( err );
            }
        }
        #endregion // event handler //

        #region// private method //
        protected virtual void InitializeEQPoint()
        {
            // Recalc rebuilds FqQuals from every point's current coefficients before each point
            // initializes its parameters.
            Recalc();
            foreach ( EQPointDataObj eqPoint in this.EQPointList )
            {
                eqPoint.InitializeParamData();
            }
        }

        protected virtual EQPointDataObj CreateEQPoint( int nOrder )
        {
            return ( new EQPointDataObj( this.BoxEntity , nOrder ) );
        }

        /// <summary>
        /// The subscriptions come before the add, so anything the point raises during AddEQPoint's
        /// RecalcCoef already reaches the channel.
        /// </summary>
        protected EQPointDataObj SetupEQPoint( EQPointDataObj eqPoint )
        {
            eqPoint.DataDisposed += new EventHandler( eqPoint_DataDisposed );
            eqPoint.NotifyAddCoef += new EventHandler( eqPoint_AddCoef );
            eqPoint.NotifySubCoef += new EventHandler( eqPoint_SubCoef );
            eqPoint.IsActiveChanged += new EventHandler( eqPoint_IsActiveChanged );
            eqPoint.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( eqPoint_PropertyChanged );

            AddEQPoint( eqPoint );

            return ( eqPoint );
        }

        protected void AddEQPoint( EQPointDataObj eqPoint )
        {
            this.EQPointList.Add( eqPoint );

            eqPoint.RecalcCoef();
        }
        #endregion // private method //

        #region// public method //
        /// <summary>
        /// Get the EQ queue object.
        /// </summary>
        /// <param name="nIndex">element number</param>
        /// <returns>EQ queue object</returns>
        public EQPointDataObj GetEQPoint( int nIndex )
        {
            EQPointDataObj objEQPointData = null;

            // A negative or out-of-range index returns null instead of throwing.
            if ( ( nIndex >= 0 ) && ( this.EQPointList.Count > nIndex ) )
                objEQPointData = this.EQPointList[ nIndex ];

            return ( objEQPointData );
        }

        /// <summary>
        /// Add the filter coefficient of the specified element to the filter coefficient of the entire channel.
        /// </summary>
        /// <param name="eqPoint">Element to add</param>
        public virtual void AddCoef( EQPointDataObj eqPoint )
        {
            if ( eqPoint != null )
            {
                // Passes FqQuals.Add to the point, which applies its coefficients through it; the
                // response-change notification follows. SubCoef sends no notification, so a
                // subtraction shows only after a later AddCoef or Recalc.
                eqPoint.ApplyCoef( this.FqQuals.Add );
                this.FqQuals.NotifyFreqRespChanged();
            }
        }

        /// <summary>
        /// Subtract the filter coefficient of the specified element from the filter coefficient of the whole channel.
        /// </summary>
        /// <param name="eqPoint">Element to subtract</param>
        public virtual void SubCoef( EQPointDataObj eqPoint )
        {
            if ( eqPoint != null )
            {
                eqPoint.ApplyCoef( this.FqQuals.Sub );
            }
        }

        /// <summary>
        /// Recalculate filter coefficients for the entire channel.
        /// </summary>
        public virtual void Recalc()
        {
            // Clears FqQuals and re-adds every point, so the result does not depend on earlier add
            // and subtract calls having been balanced.
            this.FqQuals.Clear();

            foreach ( EQPointDataObj objEQPoint in EQPointList )
            {
                objEQPoint.ApplyCoef( this.FqQuals.Add );
            }

            this.FqQuals.NotifyFreqRespChanged();
        }

        /// <summary>
        /// Set the specified element in the component object to the effective point.
        /// It is instructed from the outside or the event that the effective point status changes in the element object.
        /// </summary>
        /// <param name="objActive">Element to make the effective point</param>
        private void ChangeActivePoint( EQPointDataObj objActive )
        {
            // A null target does nothing and raises no event.
            if ( objActive != null )
            {
                foreach ( EQPointDataObj objEQPoint in EQPointList )
                {
                    if ( objEQPoint.IsActive )
                    {
                        // Only the other active points are turned off. The target's own IsActive
                        // is not set here, and the event is raised even when no point changed.
                        if ( objEQPoint.Equals( objActive ) != true )
                            objEQPoint.IsActive = false;
                    }

                }

                if ( this.NotifyActiveEQPointChanged != null )
                {
                    this.NotifyActiveEQPointChanged( this , new NotifyActiveEQPointChangedEventArgs( objActive ) );
                }
            }
        }


        /// <summary>
        /// Set the element selection by the specified order number of the EQ object.
        /// </summary>
        /// <param name="nOrder">Order number</param>
        public void ChangeActivePoint( int nOrder )
        {
            EQPointDataObj objEQPointData = GetEQPoint( nOrder );

            if ( objEQPointData != null )
                ChangeActivePoint( objEQPointData );
        }

        /// <summary>
        /// Accepts only another EQChnlDataObj and ignores any other clipboard object. Pastes with
        /// grouping action on.
        /// </summary>
        public virtual void PasteData( object objClipBoardData )
        {
            if ( this.IsProtected )
            {
                return;
            }

            EQChnlDataObj pastedtData = objClipBoardData as EQChnlDataObj;
            if ( pastedtData != null )
            {
                PasteEQChnlData( pastedtData , true );
            }
        }

        public virtual void ClearData()
        {
            if ( this.IsProtected )
            {
                return;
            }

            foreach ( EQPointDataObj eqPoint in this.EQPointList )
            {
                eqPoint.ClearData();
            }
        }

        public bool IsEnablePaste( IDataObject objData )
        {
            if ( this.IsProtected )
            {
                return ( false );
            }

            // Asks the clipboard whether it holds the format registered for this box type.
            if ( objData.GetDataPresent( DataConst.GetBoxDataFormats( this.BoxEntity.BoxType ) ) == false )
            {
                return ( false );
            }

            return ( true );
        }


        public virtual void PasteEQChnlData( ICopyPasteEQChnlData objSrcChnlData , bool bGroupingAction )
        {
            EQChnlDataObj pastedChnlData = objSrcChnlData as EQChnlDataObj;
            if ( pastedChnlData != null )
            {
                foreach ( EQPointDataObj pastedPoint in pastedChnlData.EQPointList )
                {
                    // Uses the source point's Order as an index into this channel. Source points
                    // with no counterpart are skipped, so channels with different point counts
                    // paste only their overlap.
                    EQPointDataObj objEQPointData = GetEQPoint( pastedPoint.Order );
                    if ( objEQPointData != null )
                    {
                        objEQPointData.PasteEQPointData( pastedPoint , bGroupingAction );
                    }
                }
            }
        }
        #endregion // public method //
    }
}
