/*
 * Shows the current preset memory number and name, and controls the popup that lists presets. It
 * listens to two static events: a memory-number change swaps the watched PresetDataObj and
 * refreshes both texts, while an edit-mode change refreshes only the number. The name comes from
 * one PresetDataObj at a time, and its PropertyChanged handler moves to the new object on each
 * memory change. Opening the popup preselects the current memory in the lazily created extension
 * view model.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    #region Using
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using MELDARIA.A5000.Data;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;
using System.ComponentModel;
    #endregion
    
    /// <summary>
    /// 起動時Preset ViewModel
    /// </summary>
    public class PresetMemoryViewModel : ViewModelBase
    {
        #region NameDataObj
        /// <summary>
        /// 対象となるPresetData
        /// </summary>
        private PresetDataObj _NameDataObj = null;
        #endregion
        
        #region ExtensionViewModel
        /// <summary>
        /// 展開領域ViewModel
        /// </summary>
        private PresetMemoryExtensionViewModel _ExtensionViewModel = null;
        #endregion

        #region IsPopupOpen
        /// <summary>
        /// 展開フラグ
        /// </summary>
        private bool _IsPopupOpen = false;
        #endregion

        #region Constructor
        /// <summary>
        /// 起動時Preset ViewModel
        /// </summary>
        public PresetMemoryViewModel()
        {
            try
            {
                // The handlers are hooked before the first attach, so both texts follow later
                // changes from construction on.
                DataStatic.MemoryNoChanged += new System.EventHandler(this.DataStatic_MemoryNoChanged);
                DataParam.EditModeChanged += new System.EventHandler(this.DataParam_EditModeChanged);
                // Picks up the preset for the current memory number; the result may be null, and
                // NameText then reads empty.
                AttachNameDataObj();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region Attribute
        /// <summary>
        /// プリセット番号
        /// </summary>
        public string CurrentPresetNoText
        {
            get
            {
                // Example: memory 3 while DataParam.Instance.IsEditing is true gives "3*"; without
                // editing it gives "3".
                string No = DataStatic.CurrentMemoryNo.ToString();
                if (DataParam.Instance.IsEditing == true)
                {
                    No += "*";
                }
                return No;
            }
        }
        /// <summary>
        /// プリセット名
        /// </summary>
        public string NameText
        {
            get
            {
                // Null when GetPresetDataObj found no preset for the current number.
                if (_NameDataObj != null)
                {
                    return _NameDataObj.NameText;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 展開領域ViewModel
        /// </summary>
        public PresetMemoryExtensionViewModel ExtensionViewModel
        {
            get
            {
                // The extension view model is created on first read and reused after that, so the
                // popup always binds to the same instance.
                if (_ExtensionViewModel == null)
                {
                    _ExtensionViewModel = new PresetMemoryExtensionViewModel();
                }
                return _ExtensionViewModel;
            }
        }

        /// <summary>
        /// 展開フラグ
        /// </summary>
        public bool IsPopupOpen
        {
            get
            {
                return _IsPopupOpen;
            }
            set
            {
                _IsPopupOpen = value;
                // The notification is raised on every set, even when the value does not change.
                OnPropertyChanged("IsPopupOpen");
                if (_IsPopupOpen == true)
                {
                    // Memory numbers are one-based and the list index is zero-based, so memory 1
                    // selects index 0. Only opening the popup sets it; closing leaves the
                    // selection as it was.
                    ExtensionViewModel.SelectedIndexNo = DataStatic.CurrentMemoryNo - 1;
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// プリセット変更通知受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataStatic_MemoryNoChanged(object sender, EventArgs e)
        {
            try
            {
                // Detaching before attaching moves the handler to the new preset object; otherwise
                // the old object's name changes would still update NameText.
                DetachNameDataObj();
                AttachNameDataObj();
                OnPropertyChanged("CurrentPresetNoText");
                // Raised after the re-attach, so the getter already reads the new preset's name.
                OnPropertyChanged("NameText");
                // The popup is closed through the property, so its change notification reaches the
                // view.
                IsPopupOpen = false;
            }
            catch (Exception ex)
            {
                // Unlike the constructor, this handler logs errors and swallows them, so a failure
                // here does not propagate to the code that raised the event.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 編集フラグ変更通知受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataParam_EditModeChanged(object sender, EventArgs e)
        {
            try
            {
                OnPropertyChanged("CurrentPresetNoText");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #region NameDataObj
        /// <summary>
        /// プロパティ変更通知受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NameDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only NameText is forwarded; other property changes on the preset object are
                // ignored.
                if (e.PropertyName == "NameText")
                {
                    OnPropertyChanged("NameText");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// NameDataのイベント設定
        /// </summary>
        private void AttachNameDataObj()
        {
            // This overwrites the field without detaching, so callers must call DetachNameDataObj
            // first whenever an object is already attached.
            _NameDataObj = DataStatic.Instance.GetPresetDataObj(DataStatic.CurrentMemoryNo, false);
            if (_NameDataObj != null)
            {
                _NameDataObj.PropertyChanged += new PropertyChangedEventHandler(this.NameDataObj_PropertyChanged);
            }
        }
        /// <summary>
        /// NameDataのイベント解除
        /// </summary>
        private void DetachNameDataObj()
        {
            if (_NameDataObj != null)
            {
                // Removal works because two delegates for the same method on the same instance
                // compare equal, even though a new delegate object is built.
                _NameDataObj.PropertyChanged -= new PropertyChangedEventHandler(this.NameDataObj_PropertyChanged);
                _NameDataObj = null;
            }
        }
        #endregion

        #endregion
    }
}
