using System.Windows.Input;

namespace MELDARIA.A5000.Data
{
    #region <<  行コマンド定義クラス  >>
    /// <summary>
    /// 行コマンド定義クラス
    ///
    /// 機能概要
    ///     静的変数として行コマンドを定義する。
    ///     本定義クラスは、XAML でバインドされる前提となっている。
    /// 　
    /// 共有アクセス(Arg,Param)
    ///     読み出し専用
    ///
    /// 補足
    ///     キーに対応した行コマンドは、InputGestureCollection に KeyGesture を与えて定義する。
    /// </summary>
    #endregion
    public static class M864DCommand
    {
        //ファイル
        ///<summary>閉じる</summary>
        public static RoutedUICommand FileClose = new RoutedUICommand("FileClose", "FileClose", typeof(M864DCommand));
        ///<summary>終了</summary>
        public static RoutedUICommand Exit = new RoutedUICommand("Exit", "Exit", typeof(M864DCommand));
        //ヘルプ
        ///<summary>内部のバージョン情報</summary>
        public static readonly RoutedCommand VersionInfo = new RoutedCommand();
        // Box
        ///<summary>Clear</summary>
        public static RoutedUICommand BoxClear = new RoutedUICommand("BoxClear", "BoxClear", typeof(M864DCommand),
            new InputGestureCollection() { new KeyGesture(Key.I, ModifierKeys.Control) });	// Ctrl + I
        ///<summary>Protect</summary>
        public static RoutedUICommand BoxProtect = new RoutedUICommand("BoxProtect", "BoxProtect", typeof(M864DCommand),
            new InputGestureCollection() { new KeyGesture(Key.P, ModifierKeys.Control) });	// Ctrl + P
        //ContentsView
        ///<summary>ContentsView のフロート･ドック表示切り替え</summary>
        public static readonly RoutedCommand ContentsViewFloatDock = new RoutedCommand();
        //Connect
        ///<summary>Connectボタン操作</summary>
        public static RoutedUICommand Connect = new RoutedUICommand("Connect", "Connect", typeof(M864DCommand));
        ///<summary>Disconnectボタン操作</summary>
        public static RoutedUICommand Disconnect = new RoutedUICommand("Disconnect", "Disconnect", typeof(M864DCommand));
        ///<summary>ネットワーク設定の表示</summary>
        public static RoutedUICommand NetworkSetting = new RoutedUICommand("NetworkSetting", "NetworkSetting", typeof(M864DCommand));
        // AutoConnect
        ///<summary>AutoConnect</summary>
        public static RoutedUICommand AutoConnect = new RoutedUICommand("AutoConnect", "AutoConnect", typeof(M864DCommand));
        // BulkRx
        ///<summary>一括受信</summary>
        public static RoutedUICommand BulkRx = new RoutedUICommand("BulkRx", "BulkRx", typeof(M864DCommand));
        /// <summary>
        /// These preset commands follow the same pattern as the ones above: the text matches the
        /// name and no key gesture is attached, so a control or code has to invoke them explicitly.
        /// </summary>
        public static RoutedUICommand PresetPanelOpenClose = new RoutedUICommand("PresetPanelOpenClose", "PresetPanelOpenClose", typeof(M864DCommand));
        public static RoutedUICommand PresetStore = new RoutedUICommand("PresetStore", "PresetStore", typeof(M864DCommand));
        public static RoutedUICommand PresetChange = new RoutedUICommand("PresetChange", "PresetChange", typeof(M864DCommand));
        public static RoutedUICommand PresetTrash = new RoutedUICommand("PresetTrash", "PresetTrash", typeof(M864DCommand));

        #region 機能割付++++

        /// <summary>
        /// Another gesture-less command, created the same way as the others. Any caller that raises
        /// it needs a matching command binding somewhere along the route, or the command does
        /// nothing.
        /// </summary>
        public static RoutedUICommand ApplyFaderConfig = new RoutedUICommand("ApplyFaderConfig", "ApplyFaderConfig", typeof(M864DCommand));

        #endregion
        //StatusBarItemの左ダブルクリックで表示される、ログイン認証設定のダイアログ表示
        public static readonly RoutedCommand SecuritySettingDlg = new RoutedCommand();
        //リボンの追加
        public static RoutedUICommand RibbonBtnClick = new RoutedUICommand("RibbonBtnClick", "RibbonBtnClick", typeof(M864DCommand));

        //アプリケーション起動時に渡されたファイルを開く
        public static readonly RoutedCommand FileOpenAtStartup = new RoutedCommand();

        //テーマをChangeする。引数には、テーマ名を指定する
        public static readonly RoutedCommand ChangeTheme = new RoutedCommand();
    }

}
