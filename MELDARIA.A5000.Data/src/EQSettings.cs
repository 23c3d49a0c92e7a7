/*
 * Exposes the Q tool's display and editing options as one shared, bindable object whose properties
 * keep no fields of their own but read and write the values held by AppSettings. Each setter
 * stores into AppSettings first and then raises a change notification, so bound views refresh.
 * GainIncrements is derived from IsFineGain, so changing IsFineGain notifies both properties.
 */
namespace MELDARIA.A5000.Data {
    public class EQSettings : MELDARIA.MVVMHelper.DataModelBase {

        //・インスタンス生成の制限
        private EQSettings() { }
        ~EQSettings() { }
        /// <summary>
        /// Created when the type is first used; the private constructor leaves GetInstance as the
        /// only way to reach it.
        /// </summary>
        private static EQSettings m_instance = new EQSettings();
        //・[Q]ツールの設定
        /// <summary>[Q]ツールのParameter表示モード</summary>
        public bool IsFineFreq {
            get { return AppSettings.GetInstance().IsFineFreq; }
            set {
                AppSettings.GetInstance().IsFineFreq = value;
                OnNotifyPropertyChanged("IsFineFreq");
            }
        }
        /// <summary>[Q]ツールのParameter扱う単位</summary>
        public bool IsFineGain {
            get { return AppSettings.GetInstance().IsFineGain; }
            set {
                AppSettings.GetInstance().IsFineGain = value;
                OnNotifyPropertyChanged("IsFineGain");
                // GainIncrements has no setter of its own, so without this notification bound
                // views would keep showing the old step.
                OnNotifyPropertyChanged("GainIncrements");
            }
        }
        /// <summary>[Q]ツールのGainIncrements</summary>
        public double GainIncrements {
            get {
                // Coarse gain steps by 0.5 and fine gain by 0.1; for example, IsFineGain false
                // gives 0.5.
                if (this.IsFineGain == false) return 0.5;
                else return 0.1;
            }
        }
        /// <summary>[Q]ツールの全体ビュー表示モード</summary>
        public QDispMode QDispMode {
            // AppSettings keeps the mode as an int, so it is cast both ways without checking that
            // the stored int is a defined QDispMode value.
            get { return (QDispMode)AppSettings.GetInstance().QDispMode; }
            set {
                AppSettings.GetInstance().QDispMode = (int)value;
                OnNotifyPropertyChanged("QDispMode");
            }
        }
        /// <summary>[Q]ツールの周波数リンク</summary>
        public bool IsFreqLock {
            get { return AppSettings.GetInstance().IsFreqLock; }
            set {
                AppSettings.GetInstance().IsFreqLock = value;
                OnNotifyPropertyChanged("IsFreqLock");
            }
        }
        /// <summary>[Q]ツールのゲインリンク</summary>
        public bool IsGainLock {
            get { return AppSettings.GetInstance().IsGainLock; }
            set {
                AppSettings.GetInstance().IsGainLock = value;
                OnNotifyPropertyChanged("IsGainLock");
            }
        }

        //・Settingのインスタンスを取得
        public static EQSettings GetInstance() {
            return m_instance;
        }
    }
}
