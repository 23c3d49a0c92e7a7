/*
 * Code-behind for the ribbon menu: the constructor loads the layout, then fills the application
 * menu items, tabs, groups and button captions from localized resources. Two handlers keep the
 * ribbon expanded, one undoing minimization on resize and one swallowing the ribbon's context
 * menu.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    #region Using
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using MELDARIA.A5000.Data;
    using MELDARIA.WPFHelper;
    #endregion
    
    /// <summary>
    /// MenuView.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuView : UserControl
    {
        #region Constructor
        /// <summary>
        /// Property名UserControl
        /// </summary>
        public MenuView()
        {
            try
            {
                // This must run first, because the named controls assigned below exist only after
                // it.
                this.InitializeComponent();

                // Application menu items take their text through Header, while the ribbon buttons
                // further down use Label.
                this.m_amFileNew.Header = Data.Properties.Resources.MENU_FILE_NEW;
                this.m_amFileOpen.Header = Data.Properties.Resources.MENU_FILE_OPEN;
                this.m_amFileSave.Header = Data.Properties.Resources.MENU_FILE_SAVE;
                this.m_amSaveAs.Header = Data.Properties.Resources.MENU_FILE_SAVEAS;
                this.m_amFileClose.Header = Data.Properties.Resources.MENU_FILE_CLOSE;
                this.m_btnVersion.Header = Data.Properties.Resources.MENU_APP_VERSION;
                this.m_amExit.Header = Data.Properties.Resources.MENU_APP_EXIT;

                //HOMEタブ
                this.m_tabHome.Header = Data.Properties.Resources.HOME_TAB;

                //ファイル操作
                this.Group_Save.Header = Data.Properties.Resources.HOME_FILE;
                this.m_btnSave.Label = Data.Properties.Resources.HOME_FILE_SAVE;

                //編集操作
                this.Group_Edit.Header = Data.Properties.Resources.HOME_EDIT;
                this.m_btnCopy.Label = Data.Properties.Resources.HOME_EDIT_COPY;
                this.m_btnPaste.Label = Data.Properties.Resources.HOME_EDIT_PASTE;
                this.m_btnClear.Label = Data.Properties.Resources.HOME_EDIT_CLEAR;

                //CONNECTIONタブ
                this.m_tabNetwork.Header = Data.Properties.Resources.NETWORK_TAB;

                //ネットワークの有無
                this.Group_Connect.Header = Data.Properties.Resources.NETWORK_NETWORK;
                this.m_btnConnect.Label = Data.Properties.Resources.NETWORK_CONNECT;
                this.m_btnDisconnect.Label = Data.Properties.Resources.NETWORK_DISCONNECT;

                //接続関連設定
                this.Group_ConnectSetting.Header = Data.Properties.Resources.NETWORK_SETTING;
                this.m_btnNetworkSetting.Label = Data.Properties.Resources.NETWORK_CONNECTIONSETTING;
                
                //接続オプション
                this.Group_ConnectOption.Header = Data.Properties.Resources.NETWORK_OPTION;
                this.m_btnAutoConnect.Label = Data.Properties.Resources.NETWORK_AUTOCONNECT;

                //CONFIGタブ
                this.m_tabConfig.Header = Data.Properties.Resources.CONFIG_TAB;

                //Unit表示
                this.Group_Unit.Header = Data.Properties.Resources.CONFIG_UNIT;
                this.m_btnUnit.Label = Data.Properties.Resources.CONFIG_UNIT_NAME;

                //Preset選択
                this.m_btnPreset.Label = Data.Properties.Resources.CONFIG_PRESET_SETTING;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing resource, is logged and rethrown, so the control
                // is not created.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region ItemSize
        /// <summary>
        /// リサイズ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibbonSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The sender is null-checked; if the event comes from something other than a Ribbon,
            // only the Handled flag is set.
            Ribbon ribbon = sender as Ribbon;
            if (ribbon != null)
            {
                // Every size change reopens the ribbon, so it cannot stay minimized after a
                // resize.
                ribbon.IsMinimized = false;
            }
            // Marks the routed event handled so ancestors do not also process it.
            e.Handled = true;
        }
        #endregion

        #region [Ribbon]表示領域を隠さないように制御
        private void Ribbon_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Handling the event stops the context menu from opening, so that menu cannot be used
            // to hide the ribbon's display area.
            e.Handled = true;
        }
        #endregion
    }
}
