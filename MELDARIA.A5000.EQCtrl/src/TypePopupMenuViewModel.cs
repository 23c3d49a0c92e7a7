/*
 * Backs the popup menu that picks the filter type of one EQ point. Its item list depends on the
 * point's BoxType: six entries for OUT_FILTER, two for SP_FILTER. The constructor gives every item
 * the one shared MenuSelectCmd. SetIndex writes a chosen index to FilterType. When the point then
 * reports a FilterType change, the handler refreshes the header text and re-marks the checked
 * item. CanSelectMenu reports whether the menu may be used for the point.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class TypePopupMenuViewModel: MELDARIA.MVVMHelper.DataViewModelBase, 
        MELDARIA.A5000.Data.IPopupMenuViewModel
    {
        // ----------------------------------
        // コンストラクタ
        // ----------------------------------
        public TypePopupMenuViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                // 各メニューにコマンドを登録
                // コマンドとメニューの値を結びつける
                if (ItemViewModels == null)
                {
                    // Box types other than OUT_FILTER and SP_FILTER get no list, so no item is
                    // wired and no check marks are set.
                    return;
                }

                foreach (TypeMenuItemViewModel vm in ItemViewModels)
                {
                    vm.MenuCommand = MenuSelectCmd;
                }
                // Sets the initial check marks from the point's current FilterType, because no
                // change event has fired yet.
                RefreshCheck();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public EQPointDataObj EQDataObj
        {
            get
            {
                return _data as EQPointDataObj;
            }
        }
        // ----------------------------------
        // プロパティ
        // ----------------------------------
        /// <summary>
        /// メニューの先頭に表示するテキスト
        /// </summary>
        public string HeaderText
        {
            get
            {
                return EQStringHelper.GetFilterKindText(EQDataObj);
            }
        }

        /// <summary>
        /// 初期化時に使用するTypeMenuItemViewModelのリストを作成して返す
        /// BoxType別の表示文言、index情報の初期化を行っている
        /// </summary>
        private List<TypeMenuItemViewModel>  _OutEQTypeMenuList = new List<TypeMenuItemViewModel>()
        {
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[0], 
                                      0, 0, 0),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[1],
                                      1, 0, 1),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[2],
                                      2, 1, 0),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[3],
                                      3, 1, 1),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[4],
                                      4, 2, 0),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[5],
                                      5, 2, 1)
        };

        /// <summary>
        /// SPEQ boxes offer only the first two types, with the same indices as in the full list.
        /// </summary>
        private List<TypeMenuItemViewModel> _SPEQTypeMenuList = new List<TypeMenuItemViewModel>()
        {
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[0],
                                      0, 0, 0),
            new TypeMenuItemViewModel(Data.EQConst.tbTypeName[1],
                                      1, 0, 1)
        };
        
        /// <summary>
        /// Both lists are instance fields built by field initializers, so each view model owns its
        /// own item objects and their check state. tbTypeName must hold at least six names. In the
        /// six-entry list the last two constructor arguments follow index / 2 and index % 2; for
        /// example, index 5 gives 2 and 1.
        /// </summary>
        public List<TypeMenuItemViewModel> ItemViewModels
        {
            get
            {
                // The list returned depends on the box type at the time of each read, not at
                // construction.
                switch (EQDataObj.BoxType)
                {
                    case BoxType.OUT_FILTER:
                        return _OutEQTypeMenuList;
                    case BoxType.SP_FILTER:
                        return _SPEQTypeMenuList;
                    default:
                        return null;
                }
            }
        }

        // --------------------------------------
        // ポップアップメニューで選択状態が変更された時に呼ばれる
        // --------------------------------------
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only FilterType changes touch the menu. A BoxType change raises nothing here,
                // even though ItemViewModels would then return a different list.
                if (e.PropertyName == "FilterType")
                {
                    OnPropertyChanged("HeaderText");
                    RefreshCheck();
                }
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }

        // ----------------------------------
        // 指定されたindexに対応したFilterTypeをEQPointDataObjに再設定する
        // Model側のMenuViewModelのメソッド
        // ----------------------------------
        public void SetIndex(int nIndex)
        {
            // The menu index is stored directly as FilterType, so list indices must match filter
            // type values.
            EQDataObj.FilterType = nIndex;
        }

        /// <summary>
        /// The EQDataObj null check comes first; a null point, a point that forbids editing, or a
        /// box type rejected by IsSelectableType all give false.
        /// </summary>
        public bool CanSelectMenu()
        {
            // SPのEditが可能、GEQ以外で場合、true
            if (EQDataObj != null
                && EQDataObj.IsEnableEdit
                && EQDataConst.IsSelectableType(EQDataObj.BoxType))
            {
                return true;
            }
            return false;
        }
        // ------------------------------------------------
        // 元のEQDataObjに変更されたポップアップメニューの設定を反映する
        // モデルロジックを利用して、チェック状態を更新する
        // ------------------------------------------------
        private void RefreshCheck()
        {
            if (ItemViewModels == null)
            {
                return;
            }
            // Example: for an OUT_FILTER point at FilterType 3, only the fourth item is checked.
            // An SP_FILTER point at FilterType 3 matches neither index, so both of its items are
            // cleared.
            foreach (TypeMenuItemViewModel vm in ItemViewModels)
            {
                // Exactly the entry whose index equals the current FilterType is checked; if none
                // matches, all are cleared.
                if (vm.Index == EQDataObj.FilterType)
                {
                    vm.IsChecked = true;
                }
                else
                {
                    vm.IsChecked = false;
                }
            }
        }

        // ----------------------------------
        // コマンド処理
        // ----------------------------------
        /// <summary>
        /// メニューが選択されたときに実行されるコマンド
        /// </summary>
        private System.Windows.Input.ICommand _MenuSelectCommand = null;
        public ICommand MenuSelectCmd
        {

            get
            {
                // Created once on first read and cached, so every item shares the same command,
                // which is constructed with this view model.
                if (_MenuSelectCommand == null)
                {
                   _MenuSelectCommand = new MELDARIA.A5000.Data.PopupMenuSelectCommand(this);
                }
                return _MenuSelectCommand;
            }
        }
    }
}
