namespace MELDARIA.A5000.EQCtrl.Properties {
    /// <summary>
    ///   一個強類型的資源class，用以尋找當地語系的字串等等。
    /// </summary>
    // 這個 class 是被 StronglyTypedResourceBuilder class
    // 透過 ResGen 或 Visual Studio 這類工具自動產生的。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (方法是使用 /str 選項)，或重建 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個 Class 使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.A5000.EQCtrl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用這個強類型的資源類別，為所有資源查閱
        ///   覆寫目前執行緒的 CurrentUICulture 屬性。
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
        
        public static string EQ_FREQ {
            get {
                return ResourceManager.GetString("EQ_FREQ", resourceCulture);
            }
        }
        
        public static string EQ_GAIN {
            get {
                return ResourceManager.GetString("EQ_GAIN", resourceCulture);
            }
        }
        
        public static string EQ_GRAPH {
            get {
                return ResourceManager.GetString("EQ_GRAPH", resourceCulture);
            }
        }
        
        public static string EQ_LOCK {
            get {
                return ResourceManager.GetString("EQ_LOCK", resourceCulture);
            }
        }
        
        public static string EQ_POINT_CLEAR {
            get {
                return ResourceManager.GetString("EQ_POINT_CLEAR", resourceCulture);
            }
        }
        
        public static string EQ_QDISP_TITLE {
            get {
                return ResourceManager.GetString("EQ_QDISP_TITLE", resourceCulture);
            }
        }
        
        public static string EQ_RESOLUTION_AMPLITUDE {
            get {
                return ResourceManager.GetString("EQ_RESOLUTION_AMPLITUDE", resourceCulture);
            }
        }
        
        public static string EQ_RESOLUTION_FREQ {
            get {
                return ResourceManager.GetString("EQ_RESOLUTION_FREQ", resourceCulture);
            }
        }
        
        public static string EQ_RESOLUTION_HIGH {
            get {
                return ResourceManager.GetString("EQ_RESOLUTION_HIGH", resourceCulture);
            }
        }
        
        public static string EQ_RESOLUTION_LOW {
            get {
                return ResourceManager.GetString("EQ_RESOLUTION_LOW", resourceCulture);
            }
        }
        
        public static string EQ_SCALE {
            get {
                return ResourceManager.GetString("EQ_SCALE", resourceCulture);
            }
        }
        
        public static string EQ_SCALE_AMPLITUDE {
            get {
                return ResourceManager.GetString("EQ_SCALE_AMPLITUDE", resourceCulture);
            }
        }
        
        public static string EQ_SCALE_TITLE {
            get {
                return ResourceManager.GetString("EQ_SCALE_TITLE", resourceCulture);
            }
        }
        
        public static string EQ_TABLE {
            get {
                return ResourceManager.GetString("EQ_TABLE", resourceCulture);
            }
        }
        
        public static string EQ_UNLOCK {
            get {
                return ResourceManager.GetString("EQ_UNLOCK", resourceCulture);
            }
        }
        
        public static string IDS_AMPLITUDE {
            get {
                return ResourceManager.GetString("IDS_AMPLITUDE", resourceCulture);
            }
        }
        
        public static string IDS_BLANK {
            get {
                return ResourceManager.GetString("IDS_BLANK", resourceCulture);
            }
        }
        
        public static string IDS_BLANK_LINE {
            get {
                return ResourceManager.GetString("IDS_BLANK_LINE", resourceCulture);
            }
        }
        
        public static string IDS_BOX_OFF {
            get {
                return ResourceManager.GetString("IDS_BOX_OFF", resourceCulture);
            }
        }
        
        public static string IDS_BOX_ON {
            get {
                return ResourceManager.GetString("IDS_BOX_ON", resourceCulture);
            }
        }
        
        public static string IDS_FREQUENCY {
            get {
                return ResourceManager.GetString("IDS_FREQUENCY", resourceCulture);
            }
        }
        
        public static string IDS_FREQUENCY_HZ {
            get {
                return ResourceManager.GetString("IDS_FREQUENCY_HZ", resourceCulture);
            }
        }
        
        public static string IDS_GROUPDELAY {
            get {
                return ResourceManager.GetString("IDS_GROUPDELAY", resourceCulture);
            }
        }
        
        public static string IDS_MESSAGE_EQADD {
            get {
                return ResourceManager.GetString("IDS_MESSAGE_EQADD", resourceCulture);
            }
        }
        
        public static string IDS_OFF {
            get {
                return ResourceManager.GetString("IDS_OFF", resourceCulture);
            }
        }
        
        public static string IDS_ON {
            get {
                return ResourceManager.GetString("IDS_ON", resourceCulture);
            }
        }
        
        public static string IDS_PHASE {
            get {
                return ResourceManager.GetString("IDS_PHASE", resourceCulture);
            }
        }
        
        public static string IDS_QDISP_OCTBANDDECIMAL {
            get {
                return ResourceManager.GetString("IDS_QDISP_OCTBANDDECIMAL", resourceCulture);
            }
        }
        
        public static string IDS_QDISP_OCTBANDFRACTION {
            get {
                return ResourceManager.GetString("IDS_QDISP_OCTBANDFRACTION", resourceCulture);
            }
        }
        
        public static string IDS_QDISP_QVALUEDECIMAL {
            get {
                return ResourceManager.GetString("IDS_QDISP_QVALUEDECIMAL", resourceCulture);
            }
        }
    }
}
