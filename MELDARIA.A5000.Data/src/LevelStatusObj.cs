/*
 * Holds one level reading for a level display area. It starts at -100 and notifies binders only
 * when the value changes.
 */
using System;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// レベル状態データクラス
    /// </summary>
    public class LevelStatusObj : MELDARIA.MVVMHelper.DataModelBase {

        #region フィールド
        int _nLevel;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// レベル状態データクラスのコンストラクタ
        /// </summary>
        public LevelStatusObj(LevelAreaInfo lai) {
            // LevelAreaInfo is fixed at construction; any failure is logged and rethrown.
            try {
                this.LevelAreaInfo = lai;
                _nLevel = -100;
            }
            catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion
        #region プロパティ

        /// <summary>レベル表示対象エリア情報</summary>
        public LevelAreaInfo LevelAreaInfo { get; private set; }

        /// <summary>レベル</summary>
        public int Level {
            get { return _nLevel; }
            set {
                int nLevel = value;
                // Assigning the current value again raises no notification, so repeated identical
                // readings cause no refresh.
                if (_nLevel != nLevel) {
                    _nLevel = nLevel;
                    OnNotifyPropertyChanged("Level");
                }
            }
        }
        #endregion

    }
}
