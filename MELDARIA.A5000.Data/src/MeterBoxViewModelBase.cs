/*
 * Abstract view-model base for a meter box, built on the unit status object from DataDynamic. It
 * hides the meter unless the unit is online, and it mirrors the box's active-expression state as a
 * flag and a highlight brush. Two sources feed its notifications. ConnectStatus changes on the
 * base data object refresh MeterBoxVisible. IsActive changes on the box's ActiveExpressionObj
 * refresh IsActive and IsActiveBrush. The handler for the second source is attached in the
 * constructor and detached in OnDispose, so an instance keeps receiving those events until it is
 * disposed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Data
{
    public abstract class MeterBoxViewModelBase : DataViewModelBase, IBoxViewModel, IDisposable, IActiveExpressionViewModel
    {
        /// <summary>
        /// Created on the first read of BoxSelectCmd and reused after that.
        /// </summary>
        private ICommand _BoxSelectCmd;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox"></param>
        protected MeterBoxViewModelBase(BoxEntity entBox)
            : base(DataDynamic.Instance.GetUnitStatusObj())
        {
            try
            {
                // BoxEntity must be set before ActiveObj is read, because ActiveObj looks up its
                // object by this entity.
                this.BoxEntity = entBox;
                this.ActiveObj.PropertyChanged += new PropertyChangedEventHandler(objActive_PropertyChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (this.ActiveObj != null)
            {
                // A new delegate over the same target and method compares equal, so this removes
                // the handler added in the constructor. ActiveObj is looked up again here, so the
                // removal reaches that handler only if DataDynamic returns the same object for
                // this entity.
                this.ActiveObj.PropertyChanged -= new PropertyChangedEventHandler(objActive_PropertyChanged);
            }
            base.OnDispose(bDisposing);
        }

        public BoxEntity BoxEntity{
            get;
            private set;
        }

        private UnitStatusObj StatusObj{
            get{
                return _data as UnitStatusObj;
            }
        }

        public Visibility MeterBoxVisible{
            get{
                // Only Online shows the meter. Offline and any other state use Hidden, which keeps
                // the meter's layout space.
                switch(this.StatusObj.ConnectStatus){
                    case ConnectState.Online:
                        return Visibility.Visible;
                    case ConnectState.Offline:
                    default:
                        return Visibility.Hidden;
                }
            }
        }


        public ActiveExpressionObj ActiveObj
        {
            get
            {
                // Not cached: each read asks DataDynamic for the object that belongs to this box.
                return DataDynamic.Instance.GetActiveDataObj(this.BoxEntity);
            }
        }


        /// <summary>
        /// アクティブ表示フラグ
        /// </summary>
        public bool IsActive
        {
            get
            {
                return ActiveObj.IsActive;
            }
        }

        /// <summary>
        /// アクティブ表示色
        /// </summary>
        public Brush IsActiveBrush
        {
            get
            {
                if (!IsActive)
                {
                    return Brushes.Transparent;
                }
                // An active box gets the color ColorAttribute returns for false. An inactive box
                // gets Transparent.
                return ColorAttribute.GetOnOffColorAttribute(false);
            }
        }

        public bool IsEnabledCtrl{
            get{
                return true;
            }
        }

        public bool IsProtected
        {
            get
            {
                return false;
            }
        }

        public ICommand BoxSelectCmd
        {
            get
            {
                if (_BoxSelectCmd == null)
                {
                    _BoxSelectCmd = new BoxSelectCommand(this);
                }
                return _BoxSelectCmd;
            }
        }

        public BoxType BoxType
        {
            get
            {
                return BoxEntity.BoxType;
            }
        }

        /// <summary>
        /// The three clipboard members return null, so this box offers no paste check, no
        /// serializer and no paste action.
        /// </summary>
        public Func<System.Windows.IDataObject, bool> IsEnablePasteFunc
        {
            get
            {
                return null;
            }
        }

        public Func<object> SerializeDataFunc
        {
            get
            {
                return null;
            }
        }

        public Action<object> PasteDataAction
        {
            get
            {
                return null;
            }
        }


        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Base handling runs first. ConnectStatus is the only input to MeterBoxVisible, so
                // only that name adds a MeterBoxVisible notice.
                if (e.PropertyName == "ConnectStatus")
                {
                    this.OnPropertyChanged("MeterBoxVisible");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        public virtual void objActive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // IsActiveBrush is derived from IsActive, so both notices are raised together.
                if (e.PropertyName == "IsActive")
                {
                    OnPropertyChanged("IsActive");
                    OnPropertyChanged("IsActiveBrush");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

    }
}
