/*
 * Spin control view model that steps one of three compressor index settings, Ratio, Attack or
 * Release, chosen by the CompUpDownMenuKind given at construction. The displayed value is read
 * straight from the matching CompDataObj index. Increments and decrements are delegated to
 * CompDataObj.IncIndex and DecIndex, and the resulting property changes come back through
 * DataModel_NotifyPropertyChanged to refresh the display. Spin limits are fixed per kind here, and
 * mouse wheel deltas are turned into repeated spin steps.
 */
using System;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompUpDownMenuCtrlViewModel : UpDownMenuCtrlViewModelBase
    {
        #region Constructers

        public CompUpDownMenuCtrlViewModel(CompDataObj objData, CompUpDownMenuKind nKind)
            : base(objData)
        {
            try
            {
                // MenuKind must be set before the switch; OldValue records the index as it was
                // when the control was built.
                MenuKind = nKind;
                switch (MenuKind)
                {
                    case CompUpDownMenuKind.Ratio:
                        OldValue = CDataObj.CRatioIndex;
                        break;
                    case CompUpDownMenuKind.Attack:
                        OldValue = CDataObj.CAttackIndex;
                        break;
                    case CompUpDownMenuKind.Release:
                        OldValue = CDataObj.CReleaseIndex;
                        break;
                }
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        #endregion

        #region Properties

        CompDataObj CDataObj { get { return DataObj as  CompDataObj; } }

        //オーバーライドしたビュー用プロパティ------------
        //表示する値
        public CompUpDownMenuKind MenuKind { get; private set; }

        /// <summary>
        /// Returns -1 for an unrecognised kind.
        /// </summary>
        public override double UpDownValue
        {
            get
            {
                switch (MenuKind)
                {
                    case CompUpDownMenuKind.Ratio:
                        return CDataObj.CRatioIndex;
                    case CompUpDownMenuKind.Attack:
                        return CDataObj.CAttackIndex;
                    case CompUpDownMenuKind.Release:
                        return CDataObj.CReleaseIndex;
                    default:
                        return (double)-1;
                }
            }
        }


        //スピンコントローラがポップアップするメニューの表示用ViewModel
        public override IPopupMenuViewModel MenuViewModel
        {
            get
            {
                if (_MenuViewModel == null)
                {
                    // Created on first access and reused afterwards, with the same data object and
                    // kind.
                    _MenuViewModel = new CompPopupMenuViewModel(CDataObj, MenuKind);
                }
                return _MenuViewModel;
            }
        }

        #endregion

        #region Methods

        //更新処理関連------------------------
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            // Any of the three index properties triggers a refresh, including those this kind does
            // not show; UpDownValue itself only reads the index for MenuKind.
            if (e.PropertyName == "CRatioIndex" || 
                e.PropertyName == "CAttackIndex" ||
                e.PropertyName == "CReleaseIndex")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }

        protected override void IncValue()
        {
            CDataObj.IncIndex(MenuKind);
        }

        protected override void DecValue()
        {
            CDataObj.DecIndex(MenuKind);
        }

        /// <summary>
        /// Spin up is disabled at the top index, which is 16 for Ratio, 24 for Attack and 15 for
        /// Release.
        /// </summary>
        public override bool SpinUpCanExecute()
        {
            double dSetVal = 0;
            switch (MenuKind)
            {
                case CompUpDownMenuKind.Ratio:
                    dSetVal = 16; break;
                case CompUpDownMenuKind.Attack:
                    dSetVal = 24; break;
                case CompUpDownMenuKind.Release:
                    dSetVal = 15; break;
            }
            if (UpDownValue >= dSetVal) return false;
            return true;
        }

        /// <summary>
        /// All three kinds bottom out at index 0.
        /// </summary>
        public override bool SpinDownCanExecute()
        {
            double dSetVal = 0;
            switch (MenuKind)
            {
                case CompUpDownMenuKind.Ratio:
                    dSetVal = 0; break;
                case CompUpDownMenuKind.Attack:
                    dSetVal = 0; break;
                case CompUpDownMenuKind.Release:
                    dSetVal = 0; break;
            }
            if (UpDownValue <= dSetVal) return false;
            return true;
        }

        public override void ValueWheelExecute(int nDelta)
        {
            // Integer division drops partial notches: 120 gives 1 step, 240 gives 3, -160 gives
            // -2, and anything from -79 to 79 gives none. A positive result spins down that many
            // times, and a negative one spins up.
            nDelta = nDelta / 80;
            if (nDelta >= 0)
            {
                while (nDelta-- > 0)
                {
                    SpinDownExecute();
                }
            }
            else
            {
                while (nDelta++ < 0)
                {
                    SpinUpExecute();
                }
            }
        }
        #endregion
    }
}
