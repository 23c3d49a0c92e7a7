namespace MELDARIA.A5000.ConfigCtrl.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直してください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.A5000.ConfigCtrl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdministratorLogon {
            get {
                return ResourceManager.GetString("AdministratorLogon", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_DISABLE {
            get {
                return ResourceManager.GetString("CHANGESAFE_DISABLE", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_ENABLE {
            get {
                return ResourceManager.GetString("CHANGESAFE_ENABLE", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_ENABLE_SETTING {
            get {
                return ResourceManager.GetString("CHANGESAFE_ENABLE_SETTING", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_MEMORYSETTING {
            get {
                return ResourceManager.GetString("CHANGESAFE_MEMORYSETTING", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_SAFEPARAMETERSETTING {
            get {
                return ResourceManager.GetString("CHANGESAFE_SAFEPARAMETERSETTING", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_TITLE {
            get {
                return ResourceManager.GetString("CHANGESAFE_TITLE", resourceCulture);
            }
        }
        
        public static string CONTACT_INPUTSETTING_TITLE {
            get {
                return ResourceManager.GetString("CONTACT_INPUTSETTING_TITLE", resourceCulture);
            }
        }
        
        public static string CONTACT_OUTPUTSETTING_TITLE {
            get {
                return ResourceManager.GetString("CONTACT_OUTPUTSETTING_TITLE", resourceCulture);
            }
        }
        
        public static string EnableUserLevel {
            get {
                return ResourceManager.GetString("EnableUserLevel", resourceCulture);
            }
        }
        
        public static string EXTCMD_COMMAND {
            get {
                return ResourceManager.GetString("EXTCMD_COMMAND", resourceCulture);
            }
        }
        
        public static string EXTCMD_PARAMETER {
            get {
                return ResourceManager.GetString("EXTCMD_PARAMETER", resourceCulture);
            }
        }
        
        public static string EXTCMD_TARGET {
            get {
                return ResourceManager.GetString("EXTCMD_TARGET", resourceCulture);
            }
        }
        
        public static string EXTCMD_TITLE {
            get {
                return ResourceManager.GetString("EXTCMD_TITLE", resourceCulture);
            }
        }
        
        public static string FADER_SETTING_TITLE {
            get {
                return ResourceManager.GetString("FADER_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string H_Control {
            get {
                return ResourceManager.GetString("H_Control", resourceCulture);
            }
        }
        
        public static string H_Function {
            get {
                return ResourceManager.GetString("H_Function", resourceCulture);
            }
        }
        
        public static string H_Name {
            get {
                return ResourceManager.GetString("H_Name", resourceCulture);
            }
        }
        
        public static string H_No {
            get {
                return ResourceManager.GetString("H_No", resourceCulture);
            }
        }
        
        public static string H_Parameter {
            get {
                return ResourceManager.GetString("H_Parameter", resourceCulture);
            }
        }
        
        public static string H_Position {
            get {
                return ResourceManager.GetString("H_Position", resourceCulture);
            }
        }
        
        public static string H_Selection {
            get {
                return ResourceManager.GetString("H_Selection", resourceCulture);
            }
        }
        
        public static string LOCK_ARC {
            get {
                return ResourceManager.GetString("LOCK_ARC", resourceCulture);
            }
        }
        
        public static string LOCK_ASSIGN {
            get {
                return ResourceManager.GetString("LOCK_ASSIGN", resourceCulture);
            }
        }
        
        public static string LOCK_FADER {
            get {
                return ResourceManager.GetString("LOCK_FADER", resourceCulture);
            }
        }
        
        public static string LOCK_FBS {
            get {
                return ResourceManager.GetString("LOCK_FBS", resourceCulture);
            }
        }
        
        public static string LOCK_GAINTRIM {
            get {
                return ResourceManager.GetString("LOCK_GAINTRIM", resourceCulture);
            }
        }
        
        public static string LOCK_LOWCUT {
            get {
                return ResourceManager.GetString("LOCK_LOWCUT", resourceCulture);
            }
        }
        
        public static string LOCK_MONO {
            get {
                return ResourceManager.GetString("LOCK_MONO", resourceCulture);
            }
        }
        
        public static string LOCK_PRESETLOAD {
            get {
                return ResourceManager.GetString("LOCK_PRESETLOAD", resourceCulture);
            }
        }
        
        public static string LOCK_PRESETSTORE {
            get {
                return ResourceManager.GetString("LOCK_PRESETSTORE", resourceCulture);
            }
        }
        
        public static string LOCK_RECOUT {
            get {
                return ResourceManager.GetString("LOCK_RECOUT", resourceCulture);
            }
        }
        
        public static string LOCK_TITLE {
            get {
                return ResourceManager.GetString("LOCK_TITLE", resourceCulture);
            }
        }
        
        public static string LOCK_TONE {
            get {
                return ResourceManager.GetString("LOCK_TONE", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_BTN_FILERECEIVE {
            get {
                return ResourceManager.GetString("MEINTENANCE_BTN_FILERECEIVE", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_BTN_OPEN {
            get {
                return ResourceManager.GetString("MEINTENANCE_BTN_OPEN", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_BTN_REFRESH_START {
            get {
                return ResourceManager.GetString("MEINTENANCE_BTN_REFRESH_START", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_BTN_REFRESH_STOP {
            get {
                return ResourceManager.GetString("MEINTENANCE_BTN_REFRESH_STOP", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_BTN_SAVE {
            get {
                return ResourceManager.GetString("MEINTENANCE_BTN_SAVE", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_CONTENTS {
            get {
                return ResourceManager.GetString("MEINTENANCE_CONTENTS", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_COUNTER {
            get {
                return ResourceManager.GetString("MEINTENANCE_COUNTER", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_LOGFILE {
            get {
                return ResourceManager.GetString("MEINTENANCE_LOGFILE", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_REALTIMELOG {
            get {
                return ResourceManager.GetString("MEINTENANCE_REALTIMELOG", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_STATUSTIME {
            get {
                return ResourceManager.GetString("MEINTENANCE_STATUSTIME", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_TIME {
            get {
                return ResourceManager.GetString("MEINTENANCE_TIME", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_TITLE {
            get {
                return ResourceManager.GetString("MEINTENANCE_TITLE", resourceCulture);
            }
        }
        
        public static string MES_CHANGESAFE_CLEAR {
            get {
                return ResourceManager.GetString("MES_CHANGESAFE_CLEAR", resourceCulture);
            }
        }
        
        public static string MES_CHANGESAFE_PWONMEMORY {
            get {
                return ResourceManager.GetString("MES_CHANGESAFE_PWONMEMORY", resourceCulture);
            }
        }
        
        public static string NAME_SETTING_TITLE {
            get {
                return ResourceManager.GetString("NAME_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PasswordConfirm {
            get {
                return ResourceManager.GetString("PasswordConfirm", resourceCulture);
            }
        }
        
        public static string PasswordEnter {
            get {
                return ResourceManager.GetString("PasswordEnter", resourceCulture);
            }
        }
        
        public static string PasswordSetting {
            get {
                return ResourceManager.GetString("PasswordSetting", resourceCulture);
            }
        }
        
        public static string PasswordSize {
            get {
                return ResourceManager.GetString("PasswordSize", resourceCulture);
            }
        }
        
        public static string PORT_EXT_RANGE {
            get {
                return ResourceManager.GetString("PORT_EXT_RANGE", resourceCulture);
            }
        }
        
        public static string PORT_EXT_TITLE {
            get {
                return ResourceManager.GetString("PORT_EXT_TITLE", resourceCulture);
            }
        }
        
        public static string PORT_METER_RANGE {
            get {
                return ResourceManager.GetString("PORT_METER_RANGE", resourceCulture);
            }
        }
        
        public static string PORT_METER_TITLE {
            get {
                return ResourceManager.GetString("PORT_METER_TITLE", resourceCulture);
            }
        }
        
        public static string PORT_TITLE {
            get {
                return ResourceManager.GetString("PORT_TITLE", resourceCulture);
            }
        }
        
        public static string PRESET_ALL {
            get {
                return ResourceManager.GetString("PRESET_ALL", resourceCulture);
            }
        }
        
        public static string PRESET_CONFIG {
            get {
                return ResourceManager.GetString("PRESET_CONFIG", resourceCulture);
            }
        }
        
        public static string PRESET_CROSSFADE {
            get {
                return ResourceManager.GetString("PRESET_CROSSFADE", resourceCulture);
            }
        }
        
        public static string PRESET_HOST {
            get {
                return ResourceManager.GetString("PRESET_HOST", resourceCulture);
            }
        }
        
        public static string PRESET_HOSTADDRESS {
            get {
                return ResourceManager.GetString("PRESET_HOSTADDRESS", resourceCulture);
            }
        }
        
        public static string PRESET_HOSTADDRESS_TOOLTIP {
            get {
                return ResourceManager.GetString("PRESET_HOSTADDRESS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string PRESET_NAME {
            get {
                return ResourceManager.GetString("PRESET_NAME", resourceCulture);
            }
        }
        
        public static string PRESET_PRIMARYREFERENCE {
            get {
                return ResourceManager.GetString("PRESET_PRIMARYREFERENCE", resourceCulture);
            }
        }
        
        public static string PRESET_PRIMARYREFERENCE_TITLE {
            get {
                return ResourceManager.GetString("PRESET_PRIMARYREFERENCE_TITLE", resourceCulture);
            }
        }
        
        public static string PRESET_TITLE {
            get {
                return ResourceManager.GetString("PRESET_TITLE", resourceCulture);
            }
        }
        
        public static string ProtectHigh {
            get {
                return ResourceManager.GetString("ProtectHigh", resourceCulture);
            }
        }
        
        public static string ProtectLow {
            get {
                return ResourceManager.GetString("ProtectLow", resourceCulture);
            }
        }
        
        public static string ProtectMid {
            get {
                return ResourceManager.GetString("ProtectMid", resourceCulture);
            }
        }
        
        public static string ProtectOff {
            get {
                return ResourceManager.GetString("ProtectOff", resourceCulture);
            }
        }
        
        public static string RestrictedSettings {
            get {
                return ResourceManager.GetString("RestrictedSettings", resourceCulture);
            }
        }
        
        public static string SecurityChangeSafe {
            get {
                return ResourceManager.GetString("SecurityChangeSafe", resourceCulture);
            }
        }
        
        public static string SecurityConfig {
            get {
                return ResourceManager.GetString("SecurityConfig", resourceCulture);
            }
        }
        
        public static string SecurityGrouping {
            get {
                return ResourceManager.GetString("SecurityGrouping", resourceCulture);
            }
        }
        
        public static string SecuritySetting {
            get {
                return ResourceManager.GetString("SecuritySetting", resourceCulture);
            }
        }
        
        public static string SecurityStore {
            get {
                return ResourceManager.GetString("SecurityStore", resourceCulture);
            }
        }
        
        public static string ZM_MENU_CLEAR {
            get {
                return ResourceManager.GetString("ZM_MENU_CLEAR", resourceCulture);
            }
        }
        
        public static string ZM_MENU_COPY {
            get {
                return ResourceManager.GetString("ZM_MENU_COPY", resourceCulture);
            }
        }
        
        public static string ZM_MENU_PASTE {
            get {
                return ResourceManager.GetString("ZM_MENU_PASTE", resourceCulture);
            }
        }
        
        public static string ZM_SETTING_TITLE {
            get {
                return ResourceManager.GetString("ZM_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_ChannelNo {
            get {
                return ResourceManager.GetString("ZM_TITLE_ChannelNo", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_ChKind {
            get {
                return ResourceManager.GetString("ZM_TITLE_ChKind", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_CommandNo {
            get {
                return ResourceManager.GetString("ZM_TITLE_CommandNo", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_CommandTarget {
            get {
                return ResourceManager.GetString("ZM_TITLE_CommandTarget", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_ContactOutNo {
            get {
                return ResourceManager.GetString("ZM_TITLE_ContactOutNo", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_InputCh {
            get {
                return ResourceManager.GetString("ZM_TITLE_InputCh", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_OutputCh {
            get {
                return ResourceManager.GetString("ZM_TITLE_OutputCh", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_PresetNo {
            get {
                return ResourceManager.GetString("ZM_TITLE_PresetNo", resourceCulture);
            }
        }
        
        public static string ZM_TITLE_SourceNo {
            get {
                return ResourceManager.GetString("ZM_TITLE_SourceNo", resourceCulture);
            }
        }
    }
}
