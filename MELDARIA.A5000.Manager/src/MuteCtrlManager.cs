/*
 * Supplies the view models for a mute block, creating each one on first property read and reusing
 * it afterwards. The mute data goes to the base class and is read back from _objData cast to
 * MuteDataObj. The gate data passed alongside is kept privately and handed to the sub and contents
 * view models. Besides the base box view model built with Channel, three extra box view models use
 * the fixed numbers 1, 2 and 3 with the same mute data.
 */
using System;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// Mute用ビュー管理クラス
    /// </summary>
    public class MuteCtrlManager : SignalProcessingViewManagerBase
    {
        //--------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="objGate1Data"></param>
        public MuteCtrlManager(MELDARIA.A5000.Data.MuteDataObj objData, MELDARIA.A5000.Data.GateDataObj objGate1Data)
            : base(objData)
        {
            try
            {
                // On failure the exception is logged and rethrown with throw e, which restarts its
                // stack trace at this constructor.
                Gate1DataObj = objGate1Data;
            }
            catch (Exception e)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        #region プロパティ
        /// <summary>
        /// Gate1 CTRLビューモデルを取得する
        /// </summary>
        private MELDARIA.A5000.Data.GateDataObj Gate1DataObj
        {
            get;
            set;
        }

        /// <summary>
        /// ボックスビューモデルを取得する
        /// </summary>
        public override MELDARIA.A5000.Data.IBoxViewModel BoxViewModel
        {
            get
            {
                if (this._BoxViewModel == null)
                {
                    // The as cast yields null when _objData is not a MuteDataObj, and that null is
                    // what the view model receives.
                    this._BoxViewModel = new MELDARIA.A5000.MuteCtrl.MuteBoxViewModel(
                            this._objData as MELDARIA.A5000.Data.MuteDataObj, 
                            this.Channel
                        );
                }
                return this._BoxViewModel;
            }
        }

        /// <summary>
        /// サブビューモデルを取得する
        /// </summary>
        public override MELDARIA.A5000.Data.ISubViewModel SubViewModel
        {
            get
            {
                if (this._SubViewModel == null)
                {
                    // SubViewModel and ContentsViewModel each build their own
                    // MuteContentsViewModel from the same data and gate objects, so the two
                    // properties return separate instances.
                    this._SubViewModel = new MELDARIA.A5000.MuteCtrl.MuteContentsViewModel(
                        this._objData as MELDARIA.A5000.Data.MuteDataObj,
                        this.Gate1DataObj
                        );
                }
                return this._SubViewModel;
            }
        }
        
        /// <summary>
        /// コンテンツビューモデルを取得する
        /// </summary>
        public override MELDARIA.A5000.Data.IContentsViewModel ContentsViewModel
        {
            get
            {
                if (this._ContentsViewModel == null)
                {
                    this._ContentsViewModel = new MELDARIA.A5000.MuteCtrl.MuteContentsViewModel(
                        this._objData as MELDARIA.A5000.Data.MuteDataObj,
                        this.Gate1DataObj
                        );
                }
                return this._ContentsViewModel;
            }
        }
        #endregion

        #region MuteCtrl用

        /// <summary>
        /// ボックスビューモデルを取得する
        /// </summary>
        public MELDARIA.A5000.Data.IBoxViewModel BoxViewModel1
        {
            get
            {
                if (this._BoxViewModel1 == null)
                {
                    // The literal 1 takes the place of Channel; BoxViewModel2 and BoxViewModel3
                    // follow the same pattern with 2 and 3.
                    this._BoxViewModel1 = new MELDARIA.A5000.MuteCtrl.MuteBoxViewModel(
                        this._objData as MELDARIA.A5000.Data.MuteDataObj, 1);
                }
                return this._BoxViewModel1;
            }
        }
        /// <summary>
        /// Stays null until BoxViewModel1 is first read; after that the same instance is returned
        /// on every read.
        /// </summary>
        private MELDARIA.A5000.Data.IBoxViewModel _BoxViewModel1 = null;

        /// <summary>
        /// ボックスビューモデルを取得する
        /// </summary>
        public MELDARIA.A5000.Data.IBoxViewModel BoxViewModel2
        {
            get
            {
                if (this._BoxViewModel2 == null)
                {
                    this._BoxViewModel2 = new MELDARIA.A5000.MuteCtrl.MuteBoxViewModel(
                        this._objData as MELDARIA.A5000.Data.MuteDataObj, 2);
                }
                return this._BoxViewModel2;
            }
        }
        private MELDARIA.A5000.Data.IBoxViewModel _BoxViewModel2 = null;

        /// <summary>
        /// ボックスビューモデルを取得する
        /// </summary>
        public MELDARIA.A5000.Data.IBoxViewModel BoxViewModel3
        {
            get
            {
                if (this._BoxViewModel3 == null)
                {
                    this._BoxViewModel3 = new MELDARIA.A5000.MuteCtrl.MuteBoxViewModel(
                        this._objData as MELDARIA.A5000.Data.MuteDataObj, 3);
                }
                return this._BoxViewModel3;
            }
        }
        private MELDARIA.A5000.Data.IBoxViewModel _BoxViewModel3 = null;

        #endregion
    }
}
