using System;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// Mute Contents View Model
    /// </summary>
    public class MuteContentsViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel
    {
        /// <summary>
        /// Mute Ctrl View Model
        /// </summary>
        private MuteCtrlViewModel _CtrlViewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        public MuteContentsViewModel(MuteDataObj objData, GateDataObj objGate1Data)
            : base(objData)
        {
            try
            {
                // Gate1 data is held only to build the control view model, which passes it down to
                // the input 1 parameters.
                this.Gate1DataObj = objGate1Data;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Duck機能で使用するGate1のData情報を保持します
        /// </summary>
        private GateDataObj Gate1DataObj
        { get; set; }

        /// <summary>
        /// View名
        /// </summary>
        public override string ViewName
        {
            // Fixed name under which this screen is identified.
            get { return "MUTE"; }
        }

        /// <summary>
        /// Data Object
        /// </summary>
        private MuteDataObj DataObj
        {
            get { return this._data as MuteDataObj; }
        }

        /// <summary>
        /// Mute Ctrl View Model
        /// </summary>
        public MuteCtrlViewModel CtrlViewModel
        {
            get
            {
                if (this._CtrlViewModel == null)
                {
                    // Created on first read and then reused, so every binding shares one control
                    // view model over the same data.
                    this._CtrlViewModel = new MuteCtrlViewModel(this.DataObj, this.Gate1DataObj);
                }
                return this._CtrlViewModel;
            }
        }

        #region ISubViewModel メンバ

        /// <summary>
        /// Box Entityを取得
        /// </summary>
        BoxEntity ISubViewModel.BoxEntity
        {
            // Explicit implementation exposes the base box entity through the interface.
            get { return base.BoxEntity; }
        }
        #endregion
    }
}
