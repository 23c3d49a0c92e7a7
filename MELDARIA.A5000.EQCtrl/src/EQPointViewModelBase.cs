/*
 * Shared base for the draggable markers that stand for EQ points on the graph. It turns the Freq
 * and Gain of an EQPointDataObj into a top-left position (X, Y) through GraphWndManager, hides the
 * marker when it falls outside the graph, and recalculates whenever the data object raises
 * EQCoefChanged. Derived classes move a marker with SetPosRelativeToMainWindow, which writes the
 * new frequency and gain back to the data object, honours the Shift keys and lock settings, and
 * then recalculates the position. Property change notifications from the data object are mapped to
 * the derived display properties IsFilterOn, PointVisible and ZOrderIndex.
 */
using System;
using System.Windows;
using System.Windows.Input;

using MELDARIA.MVVMHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQポイント毎に表示される点のベースViewModelクラス
    /// </summary>
    public abstract class EQPointViewModelBase : DataViewModelBase
    {
        #region Fields
        //***************************************
        //  Fields
        //***************************************
        #region Rect
        /// <summary>
        /// X座標値
        /// </summary>
        private double _X;

        /// <summary>
        /// Y座標値
        /// </summary>
        private double _Y;
        #endregion

        /// <summary>
        /// Last visibility chosen by CalcRect; it holds the default Visibility value, Visible,
        /// until the first calculation, and PointVisible ignores it for Thru.
        /// </summary>
        private Visibility _PointVisible;

        /// <summary>
        /// Created on first read of PointItemViewModel.
        /// </summary>
        private EQPointItemViewModel _PointItemViewModel;

        /// <summary>
        /// Created on first read of PointClearCmd.
        /// </summary>
        private ICommand _PointClearCmd;
        #endregion

        #region Constructors
        //***************************************
        //  Constructors
        //***************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">EQポイントDataオブジェクト</param>
        /// <param name="manGraphWnd">グラフWindowマネージャ</param>
        public EQPointViewModelBase(EQPointDataObj objData, GraphWndManager manGraphWnd)
            : base(objData)
        {
            // Every coefficient change of the point re-runs CalcRect through
            // objData_EQCoefChanged, and every position calculation needs the stored
            // GraphWndManager; any exception here is logged and rethrown.
            try
            {
                // EQCoefの変化通知を受けるためのイベント追加
                objData.EQCoefChanged += new EventHandler(objData_EQCoefChanged);

                // メンバ変数に格納するデータ
                GraphWndManager = manGraphWnd;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #endregion

        #region Properties
        //**********************************
        //  Properties
        //**********************************
        /// <summary>
        /// EQPointDataObj
        /// </summary>
        public EQPointDataObj DataObj
        {
            // Null if _data is not an EQPointDataObj; most members use the result without
            // checking.
            get { return _data as EQPointDataObj; }
        }

        /// <summary>
        /// 必要箇所参照のため
        /// </summary>
        public FILTERKIND FilterKind
        {
            get { return DataObj.FilterKind; }
        }

        /// <summary>
        /// フィルタOn状態
        /// </summary>
        public bool IsFilterOn
        {
            get
            {
                // 無効でなく、フィルタOnの場合はTrue
                if ((!DataObj.IsDisabled) && (DataObj.IsFilterOn))
                {
                    // Example: a point with IsFilterOn true but IsDisabled also true reports
                    // false.
                    return (true);
                }

                // それ以外はFalse
                return (false);
            }
        }

        /// <summary>
        /// IsActive
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Read straight from the data object; changes reach the view as ZOrderIndex
                // through DataModel_NotifyPropertyChanged.
                return (DataObj.IsActive);
            }
        }

        /// <summary>
        /// ZOrder用の指数をBindingするためのプロパティ
        /// 最前面以外は0を返します
        /// </summary>
        public int ZOrderIndex
        {
            // The active point gets 99 and every inactive point shares 0, so the active marker is
            // ordered above the others.
            get
            {
                // 最前面以外は0を返す
                if (!IsActive) { return (0); }
                else { return (99); }
            }
        }

        /// <summary>
        /// グラフウィンドウ(マネージャ)
        /// </summary>
        private GraphWndManager GraphWndManager { get; set; }
        #endregion

        #region Point
        //***************************************
        //  Point
        //***************************************
        /// <summary>
        /// X座標
        /// </summary>
        public double X
        {
            get { return _X; }
            private set
            {
                _X = value;
                // The X and Y setters are private, so only CalcRect and SetPosRelativeToMainWindow
                // move the marker.
                OnPropertyChanged("X");
            }
        }

        /// <summary>
        /// Y座標
        /// </summary>
        public double Y
        {
            get { return _Y; }
            private set
            {
                _Y = value;
                OnPropertyChanged("Y");
            }
        }

        /// <summary>
        /// 点の直径
        /// </summary>
        public double Diameter
        {
            // With the default Radius of 15 this is 30.
            get { return Radius * 2; }
        }

        /// <summary>
        /// 点の半径
        /// </summary>
        public virtual double Radius
        {
            // Derived classes may override this; CalcRect uses it both for the in-graph test and
            // for the corner offset.
            get { return 15; }  // 保険としての値
        }

        /// <summary>
        /// 表示有無
        /// </summary>
        public Visibility PointVisible
        {
            get
            {
                // 表示無し
                if (DataObj.FilterKind == FILTERKIND.Thru) { return (Visibility.Collapsed); }

                // For Thru the marker is collapsed whatever CalcRect decided; otherwise the stored
                // value, Visible or Hidden, applies.
                return (_PointVisible);
            }
            private set
            {
                _PointVisible = value;
                OnPropertyChanged("PointVisible");
            }
        }

        /// <summary>
        /// ポイントViewModel
        /// </summary>
        public EQPointItemViewModel PointItemViewModel
        {
            get
            {
                if (_PointItemViewModel == null)
                {
                    // Built once from DataObj and cached.
                    _PointItemViewModel = new EQPointItemViewModel(DataObj);
                }

                return (_PointItemViewModel);
            }
        }
        #endregion

        //**********************************
        //  Command
        //**********************************
        /// <summary>
        /// ポイントクリアCommand
        /// </summary>
        public ICommand PointClearCmd
        {
            get
            {
                if (_PointClearCmd == null)
                {
                    // A DelegateCommand with no can-execute function; running it clears the
                    // point's data through ClearData.
                    _PointClearCmd = new DelegateCommand(PointClearCmdExecute);
                }

                return (_PointClearCmd);
            }
        }

        /// <summary>
        /// ポイントの右クリックメニュー
        /// </summary>
        public Visibility PointClearContextMenuVisibile
        {
            get
            {
                // 状態によって表示を変える
                switch (DataObj.BoxNo)
                {
                    // Only the BT_FBS, EXT_FBS and PGEQ boxes show the clear menu; BT_IN_FILTER
                    // and every other box hide it.
                    case BOXNO.BT_FBS:
                    case BOXNO.EXT_FBS: 
                    case BOXNO.PGEQ: return (Visibility.Visible);
                    case BOXNO.BT_IN_FILTER: return (Visibility.Collapsed);
                    default: return (Visibility.Collapsed);
                }
            }
        }

        //**********************************
        //  Method
        //**********************************
        //---------------------
        //  DataModelNotify
        //---------------------
        /// <summary>
        /// DataModelからの変更通知
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // IsFilterOnが変わった
                if (e.PropertyName == "IsFilterOn" || e.PropertyName == "IsDisabled")
                {
                    // IsFilterOn here is computed from two data properties, so a change in either
                    // IsFilterOn or IsDisabled announces it again.
                    OnPropertyChanged("IsFilterOn");
                }

                // Typeが変更された
                if (e.PropertyName == "FilterType")
                {
                    OnPropertyChanged("PointVisible");
                }

                // IsActiveが変わった
                if (e.PropertyName == "IsActive")
                {
                    // ZOrderIndex depends only on IsActive.
                    OnPropertyChanged("ZOrderIndex");
                }
            }
            catch (Exception f)
            {
                // Errors are logged and swallowed so they do not reach the data object that sent
                // the notification.
                LoggingHelper.ErrorLog(f);
            }
        }

        //---------------------
        //  Event Handler
        //---------------------
        #region EQ Point100HzInfo
        /// <summary>
        /// EQCoefInfoクラスから変更通知を受け取るイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objData_EQCoefChanged(object sender, EventArgs e)
        {
            try
            {
                //変更のあったポイントの情報を更新
                UpdatePointLooks();
            }
            catch (Exception f)
            {
                // Errors from the graph calculation are logged and not passed back to the data
                // object raising the event.
                LoggingHelper.ErrorLog(f);
            }
        }
        #endregion

        //---------------------
        //  Calc
        //---------------------
        /// <summary>
        /// 座標計算を行う
        /// </summary>
        public void CalcRect()
        {
            // Stays 0, so X is the plain left edge of the marker.
            double dAdjustX = 0.0;					//X座標のずらし量

            //点の現在位置を取得(グラフの左上から見た相対座標)
            Point ptNowPoint = GraphWndManager.GetGraphPointRelativeToGraph(DataObj.Freq, DataObj.Gain);

            //グラフビュー上に点が入っているかチェック
            if (GraphWndManager.IsInRelativeToGraph(ptNowPoint, this.Radius))
            {
                //点のRectを取得
                Rect rectPoint = new Rect((ptNowPoint.X - Radius), (ptNowPoint.Y - Radius), (ptNowPoint.X + Radius), (ptNowPoint.Y + Radius));

                //点の位置を適用
                X = rectPoint.Left - dAdjustX;
                // Example: a graph point of (100, 50) with Radius 15 gives X = 85 and Y = 35, the
                // top-left corner of the 30-wide marker.
                Y = rectPoint.Top;
                PointVisible = Visibility.Visible;
            }
            // 点が入っていない場合は、非表示にする
            else
            {
                // Only visibility changes, so X and Y keep their last in-graph values.
                PointVisible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 最新の情報を用いて点の表示情報を更新
        /// </summary>
        public void UpdatePointLooks()
        {
            //点の情報を更新
            CalcRect();
        }
        #region Point
        /// <summary>
        /// 点の座標を現在マウスのあるメイン画面上での座標に合わせて変更
        /// </summary>
        /// <param name="ptNew">現在マウスのあるメイン画面上で座標</param>
        protected void SetPosRelativeToMainWindow(Point ptNew)
        {
            #region ScreenToClient
            //メイン画面上の現在位置を取得（ファイルロード等でも画面表示位置が異なるため、再取得）
            Point ptGraphWndPos = GraphWndManager.GetGraphLocation();

            //クライアントのマウスカーソル位置を取得
            X = ptNew.X - ptGraphWndPos.X;
            // A provisional position from the pointer; the CalcRect call at the end replaces it
            // with the position derived from the stored frequency and gain.
            Y = ptNew.Y - ptGraphWndPos.Y;
            #endregion

            double dTmpFreq = 0;
            double dTmpGain = 0;
            // Converts the same main-window point into frequency and gain values.
            GraphWndManager.GetXYPosRelativeToMainWindow(ref dTmpFreq, ref dTmpGain, ptNew);

            bool isFreqLock = false;
            bool isGainLock = false;
            // Left Shift or the saved frequency lock keeps the frequency, so the point moves only
            // vertically; Right Shift or the gain lock keeps the gain, and both can apply at once.
            if (Keyboard.IsKeyDown(Key.LeftShift) || EQSettings.GetInstance().IsFreqLock)
            {
                isFreqLock = true;
            }
            if (Keyboard.IsKeyDown(Key.RightShift) || EQSettings.GetInstance().IsGainLock)
            {
                isGainLock = true;
            }

            // If both locks are on, neither value changes and the final CalcRect puts the marker
            // back where it was before the move.
            if (isFreqLock == false)
            {
                //クライアントの座標位置から周波数を取得
                DataObj.Freq = dTmpFreq;
            }

            if (isGainLock == false)
            {
                //クライアントの座標位置からゲインを算出
                DataObj.Gain = dTmpGain;
            }

            //点表示情報の変更処理
            CalcRect();
        }
        #endregion
        /// <summary>
        /// 点クリアコマンド
        /// </summary>
        protected void PointClearCmdExecute()
        {
            DataObj.ClearData();
        }
    }
	
}
