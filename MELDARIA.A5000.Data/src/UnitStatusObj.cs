/*
 * Mirrors the unit's status: a connection state, a fan state and eight error states. Each setter
 * notifies on every assignment, even when the value is unchanged. The constructor and
 * ResetStatusData set everything to Offline or Normal. ApplyUnitStatusData overwrites all but the
 * connection state from a nine-byte record. Apart from ConnectStatus the setters are private, so
 * only those two methods change the fan and error states.
 */
using System;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// ユニット状態情報データクラス
    /// </summary>
    public class UnitStatusObj : MELDARIA.MVVMHelper.DataModelBase, IDynamicData {
        #region フィールド
        /// <summary>ユニットの接続状態</summary>
        ConnectState _ConnectStatus;
        /// <summary>ファンの状態</summary>
        FanState _FanStatus;
        /// <summary>AMP過電流エラー</summary>
        ErrorState _AmpOverCurrent;
        /// <summary>AMP過熱エラー</summary>
        ErrorState _AmpOverHeat;
        /// <summary>ユニット過熱エラー</summary>
        ErrorState _UnitOverHeat;
        /// <summary>補助入力電源異常エラー</summary>
        ErrorState _INVR1Error;
        /// <summary>補助入力電源異常エラー</summary>
        ErrorState _INVR2Error;
        /// <summary>補助入力電源異常エラー</summary>
        ErrorState _INVR3Error;
        /// <summary>補助入力電源異常エラー</summary>
        ErrorState _INVR4Error;
        /// <summary>リモコン用電源エラー</summary>
        ErrorState _RMVRError;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// ユニット状態情報データクラスのコンストラクタ
        /// </summary>
        public UnitStatusObj() {
            // ResetStatusData gives every property a defined starting value; any failure is logged
            // and rethrown.
            try {
                ResetStatusData();
            }
            catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ

        /// <summary>ユニットの接続状態</summary>
        public ConnectState ConnectStatus {
            get { return _ConnectStatus; }
            // ConnectStatus has the only public setter and is not part of the status record. It
            // changes only through this setter or ResetStatusData.
            set {
                _ConnectStatus = value;
                OnNotifyPropertyChanged("ConnectStatus");
            }
        }

        /// <summary>ファンの状態</summary>
        public FanState FanStatus {
            get { return _FanStatus; }
            private set {
                _FanStatus = value;
                OnNotifyPropertyChanged("FanStatus");
            }
        }

        /// <summary>AMP過電流エラー</summary>
        public ErrorState AmpOverCurrent {
            get { return _AmpOverCurrent; }
            private set {
                _AmpOverCurrent = value;
                OnNotifyPropertyChanged("AmpOverCurrent");
            }
        }
        /// <summary>AMP過熱エラー</summary>
        public ErrorState AmpOverHeat {
            get { return _AmpOverHeat; }
            private set {
                _AmpOverHeat = value;
                OnNotifyPropertyChanged("AmpOverHeat");
            }
        }
        /// <summary>ユニット過熱エラー</summary>
        public ErrorState UnitOverHeat {
            get { return _UnitOverHeat; }
            private set {
                _UnitOverHeat = value;
                OnNotifyPropertyChanged("UnitOverHeat");
            }
        }
        /// <summary>
        /// INVR1異常エラー
        /// </summary>
        public ErrorState INVR1Error {
            get { return _INVR1Error; }
            private set {
                _INVR1Error = value;
                OnNotifyPropertyChanged("INVR1Error");

            }
        }
        /// <summary>
        /// INVR2異常エラー
        /// </summary>
        public ErrorState INVR2Error {
            get { return _INVR2Error; }
            private set {
                _INVR2Error = value;
                OnNotifyPropertyChanged("INVR2Error");
            }
        }
        /// <summary>
        /// INVR3異常エラー
        /// </summary>
        public ErrorState INVR3Error {
            get { return _INVR3Error; }
            private set {
                _INVR3Error = value;
                OnNotifyPropertyChanged("INVR3Error");
            }
        }

        /// <summary>
        /// INVR4異常エラー
        /// </summary>
        public ErrorState INVR4Error {
            get { return _INVR4Error; }
            private set {
                _INVR4Error = value;
                OnNotifyPropertyChanged("INVR4Error");
            }
        }
        /// <summary>
        /// RMVR異常エラー
        /// </summary>
        public ErrorState RMVRError {
            get { return _RMVRError; }
            private set {
                _RMVRError = value;
                OnNotifyPropertyChanged("RMVRError");
            }
        }
        #endregion

        #region  メソッド
        /// <summary>
        /// ユニット状態データを反映します
        /// </summary>
        /// <param name="aryData">ユニット状態データ</param>
        public void ApplyUnitStatusData(byte[] aryData) {
            // A null record, or one whose length is not exactly nine, is ignored as a whole, so no
            // state is left half-updated.
            if (aryData == null || aryData.Length != 9) {
                return;
            }
            // Bytes map by position: 0 fan, 1 amp over-current, 2 amp over-heat, 3 unit over-heat,
            // 4 to 7 INVR1 to INVR4, and 8 RMVR. The casts do not check that a byte is a defined
            // enum member, so an unknown value is stored as it is.
            FanStatus = (FanState)aryData[0];
            AmpOverCurrent = (ErrorState)aryData[1];
            AmpOverHeat = (ErrorState)aryData[2];
            UnitOverHeat = (ErrorState)aryData[3];
            INVR1Error = (ErrorState)aryData[4];
            INVR2Error = (ErrorState)aryData[5];
            INVR3Error = (ErrorState)aryData[6];
            INVR4Error = (ErrorState)aryData[7];
            RMVRError = (ErrorState)aryData[8];
        }
        /// <summary>
        /// ユニット状態データを初期化します
        /// </summary>
        public void ResetStatusData() {
            // Also returns ConnectStatus to Offline, which ApplyUnitStatusData never changes.
            // Every assignment notifies, so binders refresh on each reset even when nothing
            // changed.
            ConnectStatus = ConnectState.Offline;
            FanStatus = FanState.Normal;
            AmpOverCurrent = ErrorState.Normal;
            AmpOverHeat = ErrorState.Normal;
            UnitOverHeat = ErrorState.Normal;
            INVR1Error = ErrorState.Normal;
            INVR2Error = ErrorState.Normal;
            INVR3Error = ErrorState.Normal;
            INVR4Error = ErrorState.Normal;
            RMVRError = ErrorState.Normal;
        }

        #endregion
    }
}
