/*
 * Backs the preset settings tab. The constructor builds one PresetItemViewModel per number yielded
 * by DataConst.MemoryNoEnumeration. A PrimaryPresetSettingViewModel is created lazily for the
 * primary reference part. OKExecute gathers every item's data object keyed by memory number and
 * passes them, together with the primary reference data, to DataStatic.SetPresetData in one call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// プリセット設定ViewModel
    /// </summary>
    public class PresetSettingViewModel : ViewModelBase, ISettingViewModel
    {
        private PrimaryPresetSettingViewModel _PrimaryReferenceViewModel;

        #region Fild members

        private ObservableCollection<PresetItemViewModel> _MemoryItemViewModelList = new ObservableCollection<PresetItemViewModel>();

        #endregion Fild members

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PresetSettingViewModel()
        {
            try
            {
                // Any failure while building the items is logged and rethrown, so the caller does
                // not receive an instance with a partial list.
                foreach (var memoryNo in DataConst.MemoryNoEnumeration())
                {
                    _MemoryItemViewModelList.Add(new PresetItemViewModel(memoryNo));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }//PresetSettingViewModel

        #region ISettingViewModel Member

        /// <summary>
        /// タブキャプションの表示名を取得するプロパティです。
        /// </summary>
        public string ViewName
        {
            get
            {
                return Properties.Resources.PRESET_TITLE;
            }
        }//ViewName

        /// <summary>
        /// メモリープリセットリストを取得するプロパティです。
        /// </summary>
        public ObservableCollection<PresetItemViewModel> MemoryItemViewModelList
        {
            get
            {
                return _MemoryItemViewModelList;
            }
        }//MemoryItemViewModelList

        /// <summary>
        /// プライマリー同調プリセットのデータViewModelを取得するプロパティです。
        /// </summary>
        public PrimaryPresetSettingViewModel PrimaryReferenceViewModel
        {
            get
            {
                if (_PrimaryReferenceViewModel == null)
                {
                    _PrimaryReferenceViewModel = new PrimaryPresetSettingViewModel();
                }
                return _PrimaryReferenceViewModel;
            }
        }//PrimaryReferenceViewModel

        /// <summary>
        /// ユニットからデータを取得します。
        /// </summary>
        public void OKExecute()
        {
            var dictMemoryData = new Dictionary<int, PresetDataObj>();
            foreach (var vm in this.MemoryItemViewModelList)
            {
                // Dictionary.Add throws on a repeated key, so two items with the same MemoryNo
                // would abort the save before SetPresetData runs.
                dictMemoryData.Add(vm.MemoryNo, vm.DataObj);
            }

            // Reading PrimaryReferenceViewModel creates it if the view never did, so GetData is
            // always called on a non-null instance.
            DataStatic.Instance.SetPresetData(dictMemoryData, PrimaryReferenceViewModel.GetData());
        }//OKExecute()

        /// <summary>
        /// OKExecute、CancelExecuteを実行できるかを判定するメソッドです。
        /// </summary>
        public bool CanOKExecute()
        {
            // Always true: no validation blocks OKExecute for this tab.
            return true;
        }//CanOKExecute()
   
        #endregion ISettingViewModel Member
    }//PresetSettingViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
