/*
 * Builds the view model for a popup that lists group numbers from 0 up to the data's maximum and
 * returns the chosen number through callbacks. The constructor creates one item per number and
 * keeps the close and set callbacks the caller supplies. SetSelectedItem can then preselect an
 * entry by its number. Both commands end by calling the close callback, but only OK passes the
 * selected item's number to the set callback first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    public class GroupSelectViewModel : DataViewModelBase
    {
        protected Action _dlgPopupClose; //ポップアップを閉じるコールバック
        protected Action<int> _dlgSetGroupNo; // SetGroupNoAction コールバック

        /// <summary>
        /// The base receives objData cast with "as", so it gets null when objData is not a
        /// DataModelBase, while the loop still reads MaxGroupingNo from objData directly.
        /// </summary>
        public GroupSelectViewModel(IGroupingData objData, Action dlgPopupClose, Action<int> dlgSetGroupNo)
            :base(objData as DataModelBase)
        {
            try
            {
                //グループデータ作成
                _GroupItems = new System.Collections.ObjectModel.ObservableCollection<GroupItemViewModel>();
                // The bound is inclusive, so MaxGroupingNo 4 gives five items, numbered 0 to 4.
                // Each item's list index equals its group number. A negative maximum leaves the
                // list empty.
                for (int ii = 0; ii <= objData.MaxGroupingNo; ii++)
                {
                    var groupItemData = new GroupItemDataObj(ii);
                    GroupItemViewModel groupItemViewModel = new GroupItemViewModel(groupItemData);
                    _GroupItems.Add(groupItemViewModel);
                }
                _dlgPopupClose = dlgPopupClose;
                _dlgSetGroupNo = dlgSetGroupNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public string TitleText
        {
            get { return Data.Properties.Resources.GROUPING_TITLE; }
        }

        /// <summary>
        /// データオブジェクト
        /// </summary>
        public IGroupingData DataObj
        {
            get
            {
                // The "as" cast yields null when the stored data does not implement IGroupingData.
                return _data as IGroupingData;
            }
        }


        /// <summary>
        /// 指定されたグループ番号のグループを選択
        /// </summary>
        /// <param name="nGrNo"></param>
        public void SetSelectedItem(int nGrNo)
        {
            // Relies on list index equalling group number. An out-of-range number is ignored, and
            // the previous selection stays.
            if(nGrNo >= 0 && GroupItems.Count > nGrNo)
            {
                SelectedGroupItem = GroupItems[nGrNo];
                OnPropertyChanged("SelectedGroupItem");
            }
        }

        /// <summary>
        /// Assigning this property raises no change notification by itself, which is why
        /// SetSelectedItem raises one explicitly after assigning it.
        /// </summary>
        public GroupItemViewModel SelectedGroupItem { get; set; }

        private ObservableCollection<GroupItemViewModel> _GroupItems;
        public ObservableCollection<GroupItemViewModel> GroupItems
        {
            get
            {
                return _GroupItems;
            }
        }

        #region ** ICommand プロパティ宣言

        private DelegateCommand _OKCommand;
        public DelegateCommand OKCmd
        {
            get
            {
                // The command is created on first access and reused afterwards, so every binding
                // gets the same instance.
                if (_OKCommand == null)
                {
                    _OKCommand = new DelegateCommand(OKExecute);
                }

                return _OKCommand;
            }
        }
		
        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCmd
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new DelegateCommand(CancelExecute);
                }

                return _CancelCommand;
            }
        }
        #endregion

        #region ** Command Method

        protected void OKExecute()
        {
            // With nothing selected, no group number is sent. The popup still closes.
            if(_dlgSetGroupNo != null && SelectedGroupItem != null)
            {
                // The number sent comes from the item's data object, and it equals the item's list
                // index because the constructor builds the items in that order.
                _dlgSetGroupNo(SelectedGroupItem.DataObj.GroupingNo);
            }

            if(_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }

        protected void CancelExecute()
        {
            // Closes without passing any group number back.
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }

        }
        #endregion
    }
}
