/*
 * Builds a popup menu for one compressor setting (ratio, attack or release) from a fixed string
 * table on CompDataObj, and keeps its header text and check mark in step with the index stored on
 * that data object. The constructor fills the item list with each table string and its position,
 * gives every item the one shared select command, and then marks the current entry. MenuSelectCmd
 * hands this view model to PopupMenuSelectCommand, and SetIndex writes a chosen position back to
 * the data object as a byte. When the data object reports an index change, HeaderText is re-raised
 * and the check marks are recomputed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    //-------------------------------------------------------------------------
    public class CompPopupMenuViewModel : DataViewModelBase, IPopupMenuViewModel
    {
        #region CompPopupMenuViewModel -

        /// <summary>
        /// MenuKind must be assigned first, because the table switch below, HeaderText, SetIndex
        /// and RefreshCheck all branch on it.
        /// </summary>
        public CompPopupMenuViewModel(CompDataObj objData, CompUpDownMenuKind nKind)
            : base(objData)
        {
            try
            {
                this.MenuKind = nKind;

                // This is always true in a new instance. The list is built once, from the table
                // chosen by MenuKind.
                if (this.ItemViewModels == null)
                {
                    _MenuItemList = new ObservableCollection<CompMenuItemViewModel>();
                    // Each item's index is its position in the table, so it lines up with the
                    // stored index. For example, the third ratio string gets index 2 and is
                    // checked when CRatioIndex is 2.
                    int nIndex = 0;

                    switch (this.MenuKind)
                    {
                        case CompUpDownMenuKind.Ratio:
                            foreach (string val in CompDataObj.tbRatio)
                            {
                                _MenuItemList.Add(new CompMenuItemViewModel(val, nIndex));
                                nIndex++;
                            }
                            break;
                        case CompUpDownMenuKind.Attack:
                            foreach (string val in CompDataObj.tbCompAttack)
                            {
                                _MenuItemList.Add(new CompMenuItemViewModel(val, nIndex));
                                nIndex++;
                            }
                            break;
                        case CompUpDownMenuKind.Release:
                            foreach (string val in CompDataObj.tbCompRelease)
                            {
                                _MenuItemList.Add(new CompMenuItemViewModel(val, nIndex));
                                nIndex++;
                            }
                            break;
                    }
                }

                // Every item shares this menu's select command. For a kind that has no case,
                // _MenuItemList stays empty.
                foreach (MenuItemViewModel val in _MenuItemList)
                {
                    val.MenuCommand = this.MenuSelectCmd;
                }

                // This runs only after the list is filled, so the first check mark already
                // reflects the value held in the data object.
                RefreshCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The exception is logged and thrown again, so a failed menu is never built
                // half-way.
                throw ex;
            }
        }

        #endregion CompPopupMenuViewModel -

        #region PublicProperty -

        #region DataObj -

        /// <summary>
        /// The "as" cast yields null when the wrapped data is not a CompDataObj.
        /// </summary>
        public CompDataObj DataObj
        {
            get { return _data as CompDataObj; }
        }

        #endregion DataObj -

        #region MenuKind -

        /// <summary>
        /// The menu kind is set once in the constructor and never changes, so the table this menu
        /// reads from is fixed for its lifetime.
        /// </summary>
        private CompUpDownMenuKind MenuKind { get; set; }

        #endregion MenuKind -

        #region HeaderText -

        public string HeaderText
        {
            get
            {
                // The header reads the same table that built the items, so it shows the text of
                // whichever item is checked. For example, with a three-entry table and an index of
                // 1, it shows the second string.
                switch (MenuKind)
                {
                    case CompUpDownMenuKind.Ratio:
                        // An index past the end of the table shows an empty header instead of
                        // throwing.
                        if (this.DataObj.CRatioIndex < CompDataObj.tbRatio.Length) 
                            return CompDataObj.tbRatio[this.DataObj.CRatioIndex];
                        break;
                    case CompUpDownMenuKind.Attack:
                        if (this.DataObj.CAttackIndex < CompDataObj.tbCompAttack.Length) 
                            return CompDataObj.tbCompAttack[this.DataObj.CAttackIndex];
                        break;
                    case CompUpDownMenuKind.Release:
                        if (this.DataObj.CReleaseIndex < CompDataObj.tbCompRelease.Length) 
                            return CompDataObj.tbCompRelease[this.DataObj.CReleaseIndex];
                        break;
                }
                
                return string.Empty;
            }
        }

        #endregion HeaderText -

        #region MenuItems -

        /// <summary>
        /// This is the collection built in the constructor; it is never replaced, so bindings keep
        /// pointing at one instance.
        /// </summary>
        public ObservableCollection<CompMenuItemViewModel> ItemViewModels
        {
            get { return _MenuItemList; }
        }

        #endregion MenuItems -

        #region MenuSelectCmd -

        public ICommand MenuSelectCmd
        {
            get
            {
                // The command is created on first access and cached, so every menu item and the
                // view share one instance.
                if (_MenuSelectCommand == null)
                {
                    _MenuSelectCommand = new PopupMenuSelectCommand(this);
                }

                return _MenuSelectCommand;
            }
        }

        #endregion MenuSelectCmd -

        #region PNotifyPropertyChanged -

        /// <summary>
        /// Any index change updates the header and moves the check mark. Exceptions are only
        /// logged.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // The names are matched as literal strings, so renaming these properties on the
                // data object would stop the header and check updates. All three names trigger a
                // refresh whatever the menu kind, which only recomputes the same result for an
                // unrelated change.
                if (e.PropertyName == "CRatioIndex" || e.PropertyName == "CAttackIndex" || e.PropertyName == "CReleaseIndex")
                {
                    OnPropertyChanged("HeaderText");
                    RefreshCheck();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion PNotifyPropertyChanged -

        #endregion PublicProperty -

        #region PublicFunction -

        #region SetIndex ---

        /// <summary>
        /// Convert.ToByte throws OverflowException for indexes outside 0..255.
        /// </summary>
        public void SetIndex(int nIndex)
        {
            // A menu kind not listed here leaves the data object unchanged.
            switch (this.MenuKind)
            {
                case CompUpDownMenuKind.Ratio:
                    this.DataObj.CRatioIndex = Convert.ToByte(nIndex);
                    break;
                case CompUpDownMenuKind.Attack:
                    this.DataObj.CAttackIndex = Convert.ToByte(nIndex);
                    break;
                case CompUpDownMenuKind.Release:
                    this.DataObj.CReleaseIndex = Convert.ToByte(nIndex);
                    break;
            }
        }

        #endregion SetIndex ---

        #region CanSelectMenu ---

        /// <summary>
        /// Selection is never disabled by this view model.
        /// </summary>
        public bool CanSelectMenu()
        {
            return true;
        }

        #endregion CanSelectMenu ---

        #endregion PublicFunction -

        #region PrivateFunction -

        #region RefreshCheck ---

        /// <summary>
        /// Exactly one item is checked: the one whose index matches the current value. If none
        /// match, nothing is checked.
        /// </summary>
        private void RefreshCheck()
        {
            if (this.ItemViewModels == null)
                return;

            // This starts at 0 for a kind with no case; that menu's list is empty, so nothing gets
            // checked.
            int nProperty = 0;
            switch (this.MenuKind)
            {
                case CompUpDownMenuKind.Ratio:
                    nProperty = this.DataObj.CRatioIndex;
                    break;
                case CompUpDownMenuKind.Attack:
                    nProperty = this.DataObj.CAttackIndex;
                    break;
                case CompUpDownMenuKind.Release:
                    nProperty = this.DataObj.CReleaseIndex;
                    break;
            }

            foreach (CompMenuItemViewModel val in this.ItemViewModels)
            {
                // Every item is written on each call, so a previously checked item is cleared when
                // the value moves.
                if (val.Index == nProperty)
                    val.IsChecked = true;
                else
                    val.IsChecked = false;
            }
        }

        #endregion RefreshCheck ---

        #endregion PrivateFunction -

        #region PrivateProperty -

        /// <summary>
        /// The command is held here after its first creation by MenuSelectCmd.
        /// </summary>
        private ICommand _MenuSelectCommand;

        /// <summary>
        /// This is filled once in the constructor and later only has its items' check states
        /// changed.
        /// </summary>
        private ObservableCollection<CompMenuItemViewModel> _MenuItemList;

        #endregion PrivateProperty -
    }
}
