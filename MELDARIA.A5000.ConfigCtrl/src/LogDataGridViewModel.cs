/*
 * Holds the rows of a log data grid as an observable collection of MaintenanceLogDataViewModel
 * wrappers, one per MaintenanceLogDataObj. Callers either replace the whole contents through
 * RefreshLogView or append one entry through AddLogView. The collection instance itself is never
 * replaced, so bindings to LogDataViewModels stay attached to the same object.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;

using Microsoft.Win32;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// ログビューデータグリッドのViewModelです。
    /// </summary>
    public class LogDataGridViewModel : ViewModelBase
    {
        private ObservableCollection<MaintenanceLogDataViewModel> _LogDataViewModels = new ObservableCollection<MaintenanceLogDataViewModel>();

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public LogDataGridViewModel()
        { }

        /// <summary>
        /// ログデータのリスト
        /// </summary>
        public ObservableCollection<MaintenanceLogDataViewModel> LogDataViewModels { get { return _LogDataViewModels; } }

        /// <summary>
        /// ログビューのリフレッシュ
        /// </summary>
        public void RefreshLogView(List<MaintenanceLogDataObj> lstLogData)
        {
            // The using block disposes the ChangeCursor when the rebuild ends, including when
            // wrapping an item throws.
            using (new ChangeCursor(Cursors.Wait))
            {
                // Clearing first makes this a full replacement: passing an empty list leaves the
                // grid empty.
                _LogDataViewModels.Clear();

                foreach (var obj in lstLogData)
                {
                    _LogDataViewModels.Add(new MaintenanceLogDataViewModel(obj));
                }
            }

            OnPropertyChanged("LogDataViewModels");

        }//RefreshLogView()

        /// <summary>
        /// ログビューに列を追加
        /// </summary>
        public void AddLogView(MaintenanceLogDataObj objLogData)
        {
            // Appends without clearing, so rows accumulate until the next RefreshLogView.
            _LogDataViewModels.Add(new MaintenanceLogDataViewModel(objLogData));

            OnPropertyChanged("LogDataViewModels");
        }//AddLogView()

    }//LogDataGridViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
