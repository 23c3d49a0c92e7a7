/*
 * Control panel view model for an FBS channel, offering the dynamic-mode toggle and the clear
 * button as commands over the channel data. Both commands are created on first read and the same
 * instance is returned afterwards. When the data reports an IsDynamicModeOn change, the handler
 * re-raises the mode flag and its On/Off text so the panel refreshes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSCtrlPanelViewModel : DataViewModelBase
    {
        ICommand _DynamicModeBtnCommand;                                                   // for DynamicMode Command
        ICommand _ClearBtnCommand;                                                      // for Clear Command

        public FBSCtrlPanelViewModel(FBSChnlDataObj objData)
            : base(objData)
        {
        }

        private FBSChnlDataObj DataObj
        {
            get { return _data as FBSChnlDataObj; }
        }

        public bool IsDynamicModeOn
        {
            get { return DataObj.IsDynamicModeOn; }
        }

        public string DynamicModeOnOffText
        {
            get { return (this.IsDynamicModeOn) ? "On" : "Off"; }
        }

        public ICommand DynamicModeBtnCmd
        {
            get
            {
                if (_DynamicModeBtnCommand == null)
                {
                    _DynamicModeBtnCommand = new DelegateCommand(new Action(this.DynamicModeBtnExecute), new Func<bool>(this.DynamicModeBtnCanExecute));
                }

                return _DynamicModeBtnCommand;
            }
        }

        public ICommand ClearBtnCmd
        {
            get
            {
                if (_ClearBtnCommand == null)
                {
                    _ClearBtnCommand = new DelegateCommand(new Action(this.ClearBtnExecute), new Func<bool>(this.ClearBtnCanExecute));
                }

                return _ClearBtnCommand;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsDynamicModeOn")
                {
                    // IsDynamicModeOn reads straight through to the data, so re-raising it here is
                    // how bindings learn of the change.
                    OnPropertyChanged("IsDynamicModeOn");
                    OnPropertyChanged("DynamicModeOnOffText");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }
        #region Button Command

        /// <summary>
        /// Flips the mode first. All dynamic filters are cleared only when the result is off and
        /// the system is not online, so switching on, or switching off while online, leaves the
        /// filter values as they are.
        /// </summary>
        private void DynamicModeBtnExecute()
        {
            //DynamicModeOn/Off
            DataObj.IsDynamicModeOn = !DataObj.IsDynamicModeOn;

            //DynamicModeOffなら。Online時以外はすべて初期値に戻す
            if (!DataObj.IsDynamicModeOn)
            {
                //Onlineなら何もしない
                if (DataDynamic.IsOnline) return;

                DataObj.ClearAllDynamicFilter();
                return;
            }
        }
        /// <summary>
        /// A protected channel disables the toggle; in every other case it is enabled.
        /// </summary>
        private bool DynamicModeBtnCanExecute()
        {
            if (DataObj.IsProtected) return false;              //ChProtectONのときは機能しない

            return true;
        }

        private void ClearBtnExecute()
        {
            DataObj.ClearAllDynamicFilter();
        }

        /// <summary>
        /// Clearing needs four conditions: the channel is not protected, it has dynamic parameters,
        /// dynamic mode is on, and the system is online. For example, mode on but offline gives
        /// false.
        /// </summary>
        private bool ClearBtnCanExecute()
        {
            if (DataObj.IsProtected) return false;              //ChProtectONのときは機能しない
            if (!DataObj.HasParameter()) return false;          //Dynamicパラメータが無いチャンネル

            if ((IsDynamicModeOn) && (DataDynamic.IsOnline)) return true;

            return false;
        }
        #endregion
    }
}
