/*
 * Builds one preset item view model for every memory number that DataConst enumerates, in that
 * order, and exposes them as an observable list for binding. It also tracks the selected position
 * in that list and derives a one-based memory number from it. Construction failures are logged and
 * rethrown.
 */
using System;
using System.Collections.ObjectModel;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MainWindowComponents
{
    public class PresetMemoryExtensionViewModel : ViewModelBase
    {
        #region Private data
        private ObservableCollection<PresetMemoryItemViewModel> _MemoryItemViewModelList = new ObservableCollection<PresetMemoryItemViewModel>();
        private int _SelectedIndexNo;
        #endregion

        public PresetMemoryExtensionViewModel()
        {
            try
            {
                // 全メモリ分のIDataObject取得
                foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
                {
                    // Each item gets its memory number, which it uses to fetch its own preset data
                    // object.
                    PresetMemoryItemViewModel PmemViewModel = new PresetMemoryItemViewModel(nMemoryNo);
                    _MemoryItemViewModelList.Add(PmemViewModel);
                }
            }

            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #region Properties
        public ObservableCollection<PresetMemoryItemViewModel> MemoryItemViewModelList
        {
            get
            {
                return _MemoryItemViewModelList;
            }
        }
        public int SelectedIndexNo
        {
            get
            {
                return _SelectedIndexNo;
            }

            set
            {
                // SelectedMemoryNo is computed from this index, so both names are notified; the
                // value is stored without range checking.
                _SelectedIndexNo = value;
                this.OnPropertyChanged("SelectedIndexNo");
                this.OnPropertyChanged("SelectedMemoryNo");
            }
        }
        public int SelectedMemoryNo
        {
            get
            {
                // Zero-based index to one-based number: index 0 gives memory 1, index 7 gives
                // memory 8.
                return this.SelectedIndexNo + 1;
            }
        }
        #endregion
    }
}
