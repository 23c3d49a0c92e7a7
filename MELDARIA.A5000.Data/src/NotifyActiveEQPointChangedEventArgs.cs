/*
 * Event data carrying the EQPointDataObj that an active EQ point change refers to, fixed at
 * construction.
 */
using System;

namespace MELDARIA.A5000.Data {
    public class NotifyActiveEQPointChangedEventArgs : EventArgs {
        public NotifyActiveEQPointChangedEventArgs(EQPointDataObj objData) {
            DataObj = objData;
        }
        /// <summary>
        /// データオブジェクト
        /// </summary>
        public EQPointDataObj DataObj { get; private set; }
    }
}
