/*
 * Holds the menu state for the two managed views: whether the contents view floats or docks and is
 * shown, and whether the popup sub view is enabled. It also mirrors an auto-connect status object
 * and the protection level of a selectable target box. View state is not stored here; each access
 * looks it up again in the shared ViewSettings instance, so other code changing those objects is
 * seen on the next read. Changes in the auto-connect object and the target box come in through
 * PropertyChanged handlers, which raise this class's own notifications.
 */
using System;
using System.ComponentModel;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MainWindowComponents
{
    public class MenuViewModel : ViewModelBase
    {
        /// <summary>
        /// The auto-connect object may be null, in which case no handler is attached; the instance
        /// keeps no other reference to it outside this property.
        /// </summary>
        public MenuViewModel(IStatusNotifyDataObj objAutoConnectData)
        {
            try
            {
                this.AutoConnectDataObj = objAutoConnectData;
                if (this.AutoConnectDataObj != null) {
                    this.AutoConnectDataObj.PropertyChanged += new PropertyChangedEventHandler(AutoConnectDataObj_PropertyChanged);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region Properties
        private IStatusNotifyDataObj AutoConnectDataObj { get; set; }
        private ViewStateDataObj ContentsStateObj
        {
            get
            {
                // Fetched on every read rather than cached, so this always reflects the object
                // ViewSettings currently holds for the contents view.
                return ViewSettings.Instance.GetViewStateData(ManagedViewKind.Contents);
            }
        }
        private ViewStateDataObj PopupSubStateObj
        {
            get
            {
                return ViewSettings.Instance.GetViewStateData(ManagedViewKind.PopupSub);
            }
        }
        public bool IsContentsViewFloating
        {
            get
            {
                return ContentsStateObj.IsFloating;
            }
            set
            {
                // The string property depends on this flag, so both notifications are raised;
                // without the second the Floating/Docking label would go stale.
                ContentsStateObj.IsFloating = value;
                this.OnPropertyChanged("IsContentsViewFloating");
                this.OnPropertyChanged("ContentsViewFloatingString");
            }
        }
        public string ContentsViewFloatingString
        {
            get
            {
                if (this.IsContentsViewFloating == true)
                {
                    return ("Floating");
                }
                else
                {
                    return ("Docking");
                }
            }
        }
        public bool IsContentsViewVisible
        {
            get
            {
                return ContentsStateObj.Visible;
            }
            set
            {
                // Keeps at least one of the two views visible. For example, hiding contents while
                // the popup is disabled first enables the popup; that nested set passes true, so
                // it does not loop back here.
                if (value == false && this.IsPopupSubViewEnable == false)
                {
                    this.IsPopupSubViewEnable = true;
                }
                ContentsStateObj.Visible = value;
                this.OnPropertyChanged("IsContentsViewVisible");
                this.OnPropertyChanged("ContentsViewVisibleString");
            }
        }
        public string ContentsViewVisibleString
        {
            get
            {
                if (this.IsContentsViewVisible == true)
                {
                    return ("Show");
                }
                else
                {
                    return ("Hide");
                }
            }
        }
        public bool IsPopupSubViewEnable
        {
            get
            {
                return PopupSubStateObj.Visible;
            }
            set
            {
                // Mirror of the rule in IsContentsViewVisible: disabling the popup while contents
                // is hidden shows contents first, so both are never off together.
                if (value == false && this.IsContentsViewVisible == false)
                {
                    this.IsContentsViewVisible = true;
                }
                PopupSubStateObj.Visible = value;
                this.OnPropertyChanged("IsPopupSubViewEnable");
                this.OnPropertyChanged("PopupSubViewEnableString");
            }
        }
        public string PopupSubViewEnableString
        {
            get
            {
                if (this.IsPopupSubViewEnable == true)
                {
                    return ("Enable");
                }
                else
                {
                    return ("Disable");
                }
            }
        }
        public bool IsAutoConnect
        {
            get
            {
                return AutoConnectDataObj.IsStatusOn;
            }
        }
        public ProtectionLevel ProtectionLevel
        {
            get
            {
                // With no target box selected the level falls back to None.
                if (this.TargetDataObj != null)
                {
                    return this.TargetDataObj.ProtectionLevel;
                }
                return ProtectionLevel.None;
            }
        }
        private IBoxDataObjBase TargetDataObj { get; set; }
        #endregion


        #region Private methods
        /// <summary>
        /// Relays only the IsStatusOn change as IsAutoConnect; errors are logged and not passed
        /// back to whoever raised the event.
        /// </summary>
        private void AutoConnectDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsStatusOn")
                {
                    this.OnPropertyChanged("IsAutoConnect");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Relays a ProtectionLevel change of the current target box under this class's own
        /// property name; errors are logged and swallowed.
        /// </summary>
        private void TargetDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "ProtectionLevel")
                {
                    this.OnPropertyChanged("ProtectionLevel");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Switches which box supplies ProtectionLevel; passing null clears the target and the
        /// level reads as None.
        /// </summary>
        public void SetTargetBoxProtectionLevel(IBoxDataObjBase objData)
        {
            if (this.TargetDataObj != null)
            {
                // The handler is detached from the previous box first so its later changes stop
                // reaching this instance; a new delegate for the same method and target still
                // removes the earlier one, because delegates compare by target and method.
                this.TargetDataObj.PropertyChanged -= new PropertyChangedEventHandler(TargetDataObj_PropertyChanged);
            }
            this.TargetDataObj = objData;
            // Raised right after the swap so bindings read the new box's level, or None for null,
            // before any change event arrives.
            this.OnPropertyChanged("ProtectionLevel");
            if (this.TargetDataObj != null)
            {
                this.TargetDataObj.PropertyChanged += new PropertyChangedEventHandler(TargetDataObj_PropertyChanged);
            }
        }
        #endregion

    }
}
