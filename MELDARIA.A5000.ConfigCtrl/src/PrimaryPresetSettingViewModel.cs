/*
 * Lets the user pick the primary preset reference from "LastMemory" or a memory number, editing
 * the object returned by DataStatic.Instance.GetPrimaryPresetDataObjClone. Each selection writes
 * the item's number straight into that object, and OKExecute hands the object back through
 * SetPrimaryPresetDataObj.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.ConfigCtrl.Properties;

namespace MELDARIA.A5000.ConfigCtrl
{
    public class PrimaryPresetSettingViewModel : DataViewModelBase,
        ISettingViewModel
    {
        private PrimaryPresetReferenceDataObj DataObj
        {
            get
            {
                return _data as PrimaryPresetReferenceDataObj;
            }
        }

        #region ISettingViewModel メンバ

        public string ViewName
        {
            get
            {
                return Resources.PRESET_PRIMARYREFERENCE_TITLE;
            }
        }

        private SelectionItemViewModel _SelectionItem;
        public SelectionItemViewModel SelectionItem
        {
            get
            {
                return _SelectionItem;
            }
            set
            {
                _SelectionItem = value;
                // Reads ItemNo from the new value, so assigning null throws.
                DataObj.PrimaryReference = Convert.ToUInt32(SelectionItem.ItemNo);
                OnPropertyChanged("SelectionItem");
            }
        }

        private ObservableCollection<SelectionItemViewModel> _SelectionItems = new ObservableCollection<SelectionItemViewModel>();

        public ObservableCollection<SelectionItemViewModel> SelectionItems
        {
            get
            {
                return _SelectionItems;
            }
        }

        #endregion

        public PrimaryPresetReferenceDataObj GetData()
        {
            return DataObj;
        }

        public PrimaryPresetSettingViewModel()
            : base(DataStatic.Instance.GetPrimaryPresetDataObjClone())
        {
            try
            {
                // Item 0 stands for LastMemory and must stay first, because the selection below is
                // found by list position.
                _SelectionItems.Add(new SelectionItemViewModel(
                    0,
                    "LastMemory"));

                foreach (int nNo in DataConst.MemoryNoEnumeration())
                {
                    _SelectionItems.Add(new SelectionItemViewModel(
                       nNo,
                       "Memory " + nNo.ToString()));
                }

                // Selects by index while the setter stores ItemNo, so the two agree only if the
                // memory numbers run 1, 2, 3 in order. A stored reference past the end of the list
                // throws ArgumentOutOfRangeException, which is logged and rethrown.
                SelectionItem = _SelectionItems[(int)DataObj.PrimaryReference];
            }

            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region ISettingViewModel メンバ

        public void OKExecute()
        {
            DataStatic.Instance.SetPrimaryPresetDataObj(DataObj);
        }

        public bool CanOKExecute()
        {
            // No validation: any listed selection is accepted.
            return true;
        }
        #endregion
    }
}
