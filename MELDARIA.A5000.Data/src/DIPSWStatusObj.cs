/*
 * Tracks the device's high-impedance and maintenance-mode DIP-switch states and raises a
 * property-change notification whenever either is set, so a bound DIP-SW screen can refresh.
 * ApplyStatusData fills both states from a received status byte array, and ResetStatusData puts
 * them back to LOW and OFF; both go through the property setters, so each change notifies.
 */
using System;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data
{
    #region DIP-SWステータス管理クラス
    /// <summary>
    /// DIP-SWステータス管理クラス
    ///
    /// 機能概要
    ///     DIP-SW ステータスを管理するほか、ステータスに変更があったときにイベントを発行する。
    ///     GUI で DIP-SW 画面を表示するときは、画面からイベントをフックし、発生したら表示を更新する。
    /// 　
    /// 共有アクセス(Arg,Param)
    ///     アクセス可、上記処理用
    ///
    /// 補足
    ///     とくになし
    /// </summary>
    #endregion
    public class DIPSWStatusObj : DataModelBase, IDynamicData
    {
        #region Property
        #region ハイインピーダンス＆Line/Mic
        private HIIMP_STATUS _HiImpStatus;
        public HIIMP_STATUS HiImpStatus
        {
            get { return _HiImpStatus; }
            // The notification fires on every assignment, even when the new value equals the old
            // one.
            set
            {
                _HiImpStatus = value;
                OnNotifyPropertyChanged("HiImpStatus");
            }
        }
        #endregion
        #region 保守モード
        private SWITCH_STATUS _MaintenanceSWStatus;
        public SWITCH_STATUS MaintenanceSWStatus
        {
            get { return _MaintenanceSWStatus; }
            set
            {
                _MaintenanceSWStatus = value;
                OnNotifyPropertyChanged("MaintenanceSWStatus");
            }
        }
        #endregion
        #endregion
        #region IDynamicData メンバ
        /// <summary>
        /// Expects at least two bytes: byte 0 is the high-impedance state and byte 1 the
        /// maintenance switch. A shorter array throws IndexOutOfRangeException, and a null array
        /// throws NullReferenceException. Each byte is cast straight to its enum with no range
        /// check.
        /// </summary>
        public void ApplyStatusData(Byte[] aryData)
        {
            HiImpStatus = (HIIMP_STATUS)aryData[0];
            MaintenanceSWStatus = (SWITCH_STATUS)aryData[1];
        }

        public void ResetStatusData()
        {
            HiImpStatus = HIIMP_STATUS.LOW;
            MaintenanceSWStatus = SWITCH_STATUS.OFF;
        }
        #endregion
    }
}
