/*
 * Drives an up/down control for the Q index of one EQ point. Value reads and spin steps go through
 * the EQPointDataObj given to the constructor, which is reached by casting the base DataObj.
 * Changes to the point's FilterType or QIndex, and to the QDispMode setting, become
 * property-change notifications. These make the view rebuild the popup menu, re-check enablement
 * or redraw the value. Spin limits come from EQDataConst for the current filter type.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class EQQCtrlViewModel : UpDownMenuCtrlViewModelBase
    {
        public EQQCtrlViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                OldValue = objData.QIndex;
                
                // Subscribes to the singleton settings weakly, so the singleton does not keep
                // this instance alive.
                PropertyChangedEventManager.AddHandler(EQSettings.GetInstance(), EQSettings_PropertyChanged, String.Empty);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region Properties

        private EQPointDataObj EQDataObj
        {
            get
            {
                return DataObj as EQPointDataObj;
            }
        }

        public override double UpDownValue
        {
            get
            {
                return EQDataObj.QIndex;
            }
        }

        /// <summary>
        /// The menu is built on first read and cached. The change handlers clear the cache and
        /// raise MenuViewModel, so the next read builds a menu for the current filter type and
        /// display mode.
        /// </summary>
        public override IPopupMenuViewModel MenuViewModel
        {
            get
            {
                if (_MenuViewModel == null)
                {
                    _MenuViewModel = new QPopupMenuViewModel(EQDataObj);
                }
                return _MenuViewModel;
            }
        }

        /// <summary>
        /// The control is disabled when EQDataConst reports that Q is not selectable for the
        /// point's FilterKind.
        /// </summary>
        public override bool IsEnableCtrl
        {
            get
            {
                if (!EQDataConst.IsSelectableQ(EQDataObj.FilterKind))
                {
                    return false;
                }
                else
                { 
                    return true;
                }
            }
        }

        #endregion ==============================

        #region Events

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // The cached menu was built for the old filter type, so it is dropped and both the
            // menu and the enablement are re-read.
            if (e.PropertyName == "FilterType")
            {
                _MenuViewModel = null;
                OnPropertyChanged("MenuViewModel");
                OnPropertyChanged("IsEnableCtrl");
            }

            if (e.PropertyName == "QIndex")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }

        /// <summary>
        /// Exceptions are logged and not rethrown, so they do not reach the code that raised the
        /// settings change.
        /// </summary>
        private void EQSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "QDispMode")
                {
                    _MenuViewModel = null;
                    OnPropertyChanged("MenuViewModel");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion ==============================

        #region Event Functions

        protected override void IncValue()
        {
            EQDataObj.IncQ();
        }

        protected override void DecValue()
        {
            EQDataObj.DecQ();
        }

        /// <summary>
        /// Spin up is refused once the value reaches or passes the maximum Q index for the current
        /// FilterType. SpinDownCanExecute mirrors this with the minimum.
        /// </summary>
        public override bool SpinUpCanExecute()
        {
            double dMaxQIndex = EQDataConst.GetMaxQIndex(EQDataObj.FilterType); 

            if (UpDownValue >= dMaxQIndex)
            {
                return false;
            }

            return true;
        }

        public override bool SpinDownCanExecute()
        {
            double dMinQIndex = EQDataConst.GetMinQIndex(EQDataObj.FilterType);

            if (UpDownValue <= dMinQIndex)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Integer division by 80 turns a standard 120 notch into 1 step and 240 into 3, while
        /// deltas from -79 to 79 do nothing. Positive deltas spin down and negative ones spin up,
        /// with one base spin call per step.
        /// </summary>
        public override void ValueWheelExecute(int nDelta)
        {
            nDelta = nDelta / 80; //  windows delta value 120
            if (nDelta >= 0)
            {
                while (nDelta-- > 0)
                {
                    base.SpinDownExecute();
                }
            }
            else
            {
                while (nDelta++ < 0)
                {
                    base.SpinUpExecute();
                }
            }
        }

        #endregion ==============================
    }
}
