/*
 * Backs the unit name settings tab. It holds the unit's own NameDataObj from DataStatic and one
 * ChNameLabelViewModel per input and per output channel listed by ChannelInfo. The unit name is
 * edited through NameText, which writes straight into that object. OKExecute collects each
 * channel's data object keyed by its ChannelInfo and passes them, with the unit name object, to
 * DataStatic.SetNameData. OnDispose disposes every channel view model and drops the unit name
 * object, after which NameText and OKExecute can no longer be used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// ユニット別名称設定ViewModel
    /// </summary>
    public class UnitNameSettingViewModel : ViewModelBase, ISettingViewModel
    {
        /// <summary>
        /// Obtained once in the constructor; edits made through NameText change this object
        /// directly.
        /// </summary>
        private NameDataObj _UnitNameDataObj;
        private ObservableCollection<ChNameLabelViewModel> _MonoInViewModels = new ObservableCollection<ChNameLabelViewModel>();
        private ObservableCollection<ChNameLabelViewModel> _MonoOutViewModels = new ObservableCollection<ChNameLabelViewModel>();

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public UnitNameSettingViewModel()
        {
            try
            {
                _UnitNameDataObj = DataStatic.Instance.GetUnitNameObj(true);

                // Inputs and outputs are kept in separate collections, exposed as MonoInViewModels
                // and MonoOutViewModels.
                var chlistInput = ChannelInfo.ChannelInfoEnumeration(ChKind.Input);
                var chlistOutput = ChannelInfo.ChannelInfoEnumeration(ChKind.Output);

                foreach (var chInfo in chlistInput)
                {
                    _MonoInViewModels.Add(new ChNameLabelViewModel(chInfo, true));
                }
                foreach (var chInfo in chlistOutput)
                {
                    _MonoOutViewModels.Add(new ChNameLabelViewModel(chInfo, true));
                }
            }
            catch (Exception ex)
            {
                // Logged, then rethrown, so a failure in any step means the caller gets no
                // partially built instance.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region ViewModelBase override

        /// <summary>
        /// ViewModelBase.OnDispose()のオーバーライドです。オブジェクトの開放処理の実装を行います。
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // The base class's _IsDisposed guards against releasing twice; base.OnDispose is
            // called either way.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    // After this, NameText and OKExecute would throw because they dereference the
                    // cleared object.
                    _UnitNameDataObj = null;
                    foreach (var vm in this.MonoInViewModels)
                    {
                        vm.Dispose();
                    }
                    foreach (var vm in this.MonoOutViewModels)
                    {
                        vm.Dispose();
                    }
                }// end if (bDisposing)
            }// end if (bIsDisposed)

            base.OnDispose(bDisposing);
        }//OnDispose()

        #endregion ViewModelBase override

        #region ISettingViewModel Member

        /// <summary>
        /// タブキャプションの表示名を取得するプロパティです。
        /// </summary>
        public string ViewName
        {
            get
            {
                return Properties.Resources.NAME_SETTING_TITLE;
            }
        }//ViewName

        /// <summary>
        /// 装置名称を保持するプロパティです。
        /// </summary>
        public string NameText
        {
            get
            {
                return _UnitNameDataObj.NameText;
            }
            set
            {
                _UnitNameDataObj.NameText = value;
                // Raised after the write, so bindings re-read the value now stored in the data
                // object.
                OnPropertyChanged("NameText");
            }
        }

        /// <summary>
        /// MONO In ViewModelリストを取得するプロパティです。
        /// </summary>
        public ObservableCollection<ChNameLabelViewModel> MonoInViewModels
        {
            get
            {
                return _MonoInViewModels;
            }
        }//MonoInViewModels

        /// <summary>
        /// MONO Out 名称のViewModelを取得するプロパティです。
        /// </summary>
        public ObservableCollection<ChNameLabelViewModel> MonoOutViewModels
        {
            get
            {
                return _MonoOutViewModels;
            }
        }//MonoOutViewModels

        /// <summary>
        /// ユニットからデータを取得します。
        /// </summary>
        public void OKExecute()
        {
            var dictChNameDataObj = new Dictionary<ChannelInfo, NameDataObj>();
            // Inputs and outputs share one dictionary keyed by ChannelInfo; a key already present
            // makes Add throw, and SetNameData is then never reached.
            foreach (var chNameVM in MonoInViewModels)
            {
                dictChNameDataObj.Add(chNameVM.ChInfo, chNameVM.DataObj);
            }
            foreach (var chNameVM in MonoOutViewModels)
            {
                dictChNameDataObj.Add(chNameVM.ChInfo, chNameVM.DataObj);
            }
            DataStatic.Instance.SetNameData(_UnitNameDataObj, dictChNameDataObj);
        }//OKExecute()

        /// <summary>
        /// OKExecute、CancelExecuteを実行できるかを判定するメソッドです。
        /// </summary>
        public bool CanOKExecute()
        {
            // Always true: this tab places no condition on OKExecute.
            return true;
        }//CanOKExecute()

        #endregion ISettingViewModel Member
    }// UnitNameSettingViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
