/*
 * Turns an EQ channel's data into a collection of panel view models, one for each entry in the
 * channel's EQPointList, and reports whether those panels may be edited. The collection is built
 * once, on the first read of PanelViewModels, from the EQPointList contents at that moment.
 * IsEnabledCtrl is the inverse of the channel's IsProtected flag. It is announced again whenever
 * the data model reports an IsProtected change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.PEQCtrl
{
    public class PEQPanelCollectionViewModel : DataViewModelBase
    {
        #region メンバ変数
        private ObservableCollection<PEQPanelViewModel> _PanelViewModels;
        #endregion

        #region コンストラクタ
        public PEQPanelCollectionViewModel(EQChnlDataObj objEQChnl)
            : base(objEQChnl)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ボックスデータオブジェクト
        /// </summary>
        public EQChnlDataObj ChDataObj
        {
            get { return base._data as EQChnlDataObj; }
        }

        /// <summary>
        /// コントロール活性状態プロパティ
        /// </summary>
        public bool IsEnabledCtrl
        {
            // For example, IsProtected = true gives false, which disables the bound controls. The
            // value is computed on every read, with no field behind it.
            get { return (!this.ChDataObj.IsProtected); }
        }

        /// <summary>
        /// パネルビューモデル
        /// </summary>
        public ObservableCollection<PEQPanelViewModel> PanelViewModels
        {
            get
            {
                // nullチェック
                if (this._PanelViewModels == null)
                {
                    // コレクション生成
                    this._PanelViewModels = new ObservableCollection<PEQPanelViewModel>();
                    // データオブジェクト分ループ
                    foreach (var objData in this.ChDataObj.EQPointList)
                    {
                        // Each point data object gets its own panel view model, added in the
                        // list's enumeration order. The collection therefore matches the point
                        // list as it was when the collection was first built.
                        this._PanelViewModels.Add(new PEQPanelViewModel(objData));
                    }
                }
                return this._PanelViewModels;
            }
        }
        #endregion

        #region イベント処理
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // IsEnabledCtrl has no setter of its own, so this extra notification is the only
                // way bound controls learn of a protection change. Exceptions are logged and not
                // rethrown.
                if (e.PropertyName == "IsProtected")
                {
                    base.OnPropertyChanged("IsEnabledCtrl");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
