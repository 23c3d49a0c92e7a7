/*
 * Turns mouse, wheel, keyboard and focus input on the handle of one EQ point in the graph into
 * changes of that point's frequency, gain and Q. The view binds OpeCommand, whose OperationCommand
 * hands each InputEventOperationCommandParam to DoOperation. A press captures the pointer, makes
 * the point active and picks a drag mode from where the press landed. Each move then either
 * repositions the point through the base class's SetPosRelativeToMainWindow or changes QIndex by
 * vertical distance, and a release clears the capture and the mode. DragMode, m_ptBegin and
 * m_ptPrev hold the state of one press, move and release sequence, and DragMode also opens and
 * closes the drag popup.
 */
using System;
using System.Windows;
using System.Windows.Input;

using MELDARIA.UsabilityHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQポイント毎に表示される点のViewModelクラス
    /// </summary>
    public class EQPointViewModel : EQPointViewModelBase
    {
        #region Fields
        //***************************************
        //  Fields
        //***************************************
        private ICommand _opeCommand;

        #region Drag
        /// <summary>
        /// 点ドラッグ時の挙動
        /// </summary>
        public enum EQDragMode
        {
            /// <summary>
            /// None means no drag is in progress; it is the only value for which
            /// IsDragModePopupOpen returns false.
            /// </summary>
            None = 0,
            FreqGain,
            Q,
        }

        /// <summary>
        /// 点ドラッグモード
        /// </summary>
        private EQDragMode _DragMode;

        /// <summary>
        /// 点の最初のポインタ座標
        /// </summary>
        private Point m_ptBegin = new Point();

        /// <summary>
        /// 点の最後のポインタ座標
        /// </summary>
        private Point m_ptPrev = new Point();
        #endregion

        /// <summary>
        /// 点ドラッグモードポップアップViewModel
        /// </summary>
        private EQDragModePopupViewModel _DragModePopupViewModel;
        #endregion

        #region Constructors
        //***************************************
        //  Constructors
        //***************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">EQPointDataオブジェクト</param>
        /// <param name="manGraphWnd">グラフWindowマネージャ</param>
        public EQPointViewModel(EQPointDataObj objData, GraphWndManager manGraphWnd)
            : base(objData, manGraphWnd)
        {

        }
        #endregion

        #region Properties
        //**********************************
        //  Properties
        //**********************************
        /// <summary>
        /// Qハンドル用直径
        /// </summary>
        public double QHandleDiameter
        {
            // A constant 10; DoOperation treats a press inside the top-left 10 by 10 square of the
            // point element as grabbing the Q handle.
            get
            {
                //固定値
                return (10);
            }
        }

        /// <summary>
        /// Qハンドルの表示状態
        /// </summary>
        public virtual Visibility QHandleVisible
        {
            // Re-evaluated when the data object reports a FilterType change, through
            // DataModel_NotifyPropertyChanged below.
            get
            {
                // Q指定出来ない時は隠す
                if (!EQDataConst.IsSelectableQ(DataObj.FilterKind)) { return (Visibility.Hidden); }

                return (Visibility.Visible);
            }
        }

        /// <summary>
        /// マウスイベント起動コマンド
        /// </summary>
        public ICommand OpeCommand
        {
            get
            {
                // Created once and reused, so every binding of OpeCommand goes to the same command
                // bound to this view model.
                if (_opeCommand == null)
                {
                    _opeCommand = new OperationCommand(this);
                }
                return _opeCommand;
            }
        }
        #endregion

        #region Point
        /// <summary>
        /// 点ドラッグモード
        /// </summary>
        public EQDragMode DragMode
        {
            get { return _DragMode; }
            set
            {
                _DragMode = value;
                OnPropertyChanged("DragMode");
                // IsDragModePopupOpen is derived from DragMode, so it must be announced here for
                // the popup binding to open and close with the drag.
                OnPropertyChanged("IsDragModePopupOpen");
            }
        }

        /// <summary>
        /// ドラッグ時のPopupオープン状態
        /// </summary>
        public bool IsDragModePopupOpen
        {
            get
            {
                // ドラッグ操作をしていなければFalse
                if (DragMode == EQDragMode.None)
                {
                    return (false);
                }

                return (true);
            }
        }

        /// <summary>
        /// 点ドラッグモードポップアップViewModel
        /// </summary>
        public EQDragModePopupViewModel DragModePopupViewModel
        {
            get
            {
                // Built on first read from the same DataObj and then cached.
                if (_DragModePopupViewModel == null)
                {
                    _DragModePopupViewModel = new EQDragModePopupViewModel(DataObj);
                }

                return (_DragModePopupViewModel);
            }
        }
        #endregion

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

                // Typeが変更された
                if (e.PropertyName == "FilterType")
                {
                    // The base handler already raises PointVisible for FilterType; QHandleVisible
                    // is added here because whether Q can be selected depends on the filter kind.
                    OnPropertyChanged("PointVisible");
                    OnPropertyChanged("QHandleVisible");
                }
            }
            catch (Exception f)
            {
                // Errors are logged and swallowed, so a failed notification does not propagate
                // back to the data model that raised it.
                LoggingHelper.ErrorLog(f);
            }
        }

        //---------------------
        //  Operation
        //---------------------
        /// <summary>
        /// 各操作
        /// </summary>
        /// <param name="param">操作パラメータ</param>
        public virtual void DoOperation(InputEventOperationCommandParam param)
        {
            try
            {
                InputEventManager manager = param.IEManager.InputEventManager;

                #region スタイラスの場合は操作しない
                // スタイラスからのイベントか判断して無視する
 
                // 対象イベントは MouseEventArgs より派生しているイベントのみ
                MouseEventArgs me = param.Args as MouseEventArgs;

                // Mouse events promoted from a stylus carry a StylusDevice, and those are dropped
                // before any capture or data change; keyboard arguments are not MouseEventArgs, so
                // me is null and they pass through.
                if (me != null)
                {
                    // スタイラスからのイベント
                    if (me.StylusDevice != null)
                    {
                        return;
                    }
                }
                #endregion

                switch (param.OperationKind)
                {
                    case OperationKind.Down:
                        // Capturing on press lets Move keep receiving events after the pointer
                        // leaves the small point element; Move ignores anything uncaptured.
                        manager.DoCapture(param.Args);
                        // Pressing a point makes it the active one, which the base handler turns
                        // into a ZOrderIndex change that brings it to the front.
                        DataObj.IsActive = true;

                        //クリック座標取得
                        m_ptBegin = manager.DeviceDownPointRelativeToThis;

                        // 点の移動モードをリセット
                        DragMode = EQDragMode.FreqGain;

                        // クリック座標に応じて挙動設定
                        if ((EQDataConst.IsSelectableQ(DataObj.FilterKind))
                        && (m_ptBegin.X < this.QHandleDiameter) && (m_ptBegin.Y < this.QHandleDiameter))
                        {
                            // Reached only when Q is selectable and the press lies inside the
                            // top-left QHandleDiameter square: a press at (4, 6) within the
                            // element qualifies, while (12, 3) stays in FreqGain.
                            Point ptDownDev = InputDeviceHelper.GetDevicePointRelativeToMainWindow(param.Args);
                            // m_ptPrev starts from the same formula that Move uses for ptNew, so
                            // the first move is measured from the press and not from a stale
                            // point.
                            m_ptPrev = new Point(ptDownDev.X + (QHandleDiameter / 2) - m_ptBegin.X, ptDownDev.Y + (QHandleDiameter / 2) - m_ptBegin.Y);
                            DragMode = EQDragMode.Q;
                        }

                        break;
                    case OperationKind.Up:
                        manager.ReleaseCapture(param.Args);

                        // クリック座標リセット
                        m_ptBegin = new Point(0, 0);
                        // Both stored points and the mode are reset so the next press starts
                        // fresh; setting DragMode to None also closes the drag popup.
                        m_ptPrev = new Point(0, 0);

                        // 点の移動モードをリセット
                        DragMode = EQDragMode.None;

                        break;
                    case OperationKind.Move:
                        // A move without an earlier press on this point, such as hovering, changes
                        // nothing.
                        if (!manager.IsCaptured(param.Args))
                        {
                            break;      // IsCapturedでない時は、処理させない
                        }

                        // マウス位置取得
                        Point ptNowDev = InputDeviceHelper.GetDevicePointRelativeToMainWindow(param.Args);
                        Point ptNew;

                        // The new position is the pointer's main-window position, shifted by
                        // manager.CenterPoint and back by the grab offset m_ptBegin, so the grab
                        // offset inside the element is kept instead of the point jumping to the
                        // pointer.
                        if (DragMode == EQDragMode.FreqGain)
                        {
                            // 移動後の位置を取得
                            ptNew = new Point(ptNowDev.X + manager.CenterPoint.X - m_ptBegin.X, ptNowDev.Y + manager.CenterPoint.Y - m_ptBegin.Y);

                            // 取得した位置に合わせて、点を移動させる
                            SetPosRelativeToMainWindow(ptNew);
                        }
                        else if (DragMode == EQDragMode.Q)
                        {
                            //移動後の位置
                            ptNew = new Point(ptNowDev.X + (QHandleDiameter / 2) - m_ptBegin.X, ptNowDev.Y + (QHandleDiameter / 2) - m_ptBegin.Y);

                            //上下方向の移動量を算出
                            int nMove = Convert.ToInt32(m_ptPrev.Y - ptNew.Y);

                            // ゲインが負の時は、方向を反転
                            if (DataObj.Gain < 0)
                            {
                                // When the gain is negative the sign is flipped, so the same drag
                                // direction moves QIndex the other way.
                                nMove *= -1;
                            }

                            // 移動量を指数に適用
                            int nTemp = DataObj.QIndex;
                            // Example: previous Y 200 and new Y 190 give nMove = +10, so an upward
                            // drag raises QIndex by 10, or lowers it by 10 when gain is negative;
                            // Convert.ToInt32 rounds fractional pixels to the nearest integer.
                            // Range limits are left to the QIndex setter.
                            DataObj.QIndex = (nTemp + nMove);

                            // Only Y is stored, so each move applies just the movement since the
                            // previous event; X plays no part in Q mode.
                            m_ptPrev.Y = ptNew.Y;
                        }
                        break;

                    case OperationKind.MouseWheel:
                        MouseWheelEventArgs mwe = param.Args as MouseWheelEventArgs;
                        // Integer division truncates toward zero: a delta of 120 gives 2, -120
                        // gives -2, and any delta whose size is under 50 gives 0 and no change.
                        if (mwe != null)
                        {
                            //マウスデルタ値を指数を変更する値に変換する(120delta = 2倍。50deltaは指数の１に相当する)
                            int nTemp = mwe.Delta / 50;

                            //デルタが負の時は指数をnTemp値だけ増やす
                            while (nTemp < 0)
                            {
                                DataObj.IncQ();
                                ++nTemp;
                            }
                            //デルタが正の時は指数をnTemp値だけ減らす
                            while (nTemp > 0)
                            {
                                DataObj.DecQ();
                                --nTemp;
                            }
                        }
                        break;

                    case OperationKind.KeyDown:
                        KeyEventArgs ke = param.Args as KeyEventArgs;
                        if (ke != null)
                        {
                            // Left and Right step the frequency, Down and Up step the gain, and
                            // Prior (Page Up) and Next (Page Down) step Q down and up; other keys
                            // do nothing.
                            switch (ke.Key)
                            {
                                // -方向
                                case Key.Left:
                                    DataObj.DecFreq();
                                    break;

                                // +方向
                                case Key.Right:
                                    DataObj.IncFreq();
                                    break;

                                // -方向
                                case Key.Down:
                                    DataObj.DecGain();
                                    break;

                                // +方向
                                case Key.Up:
                                    DataObj.IncGain();
                                    break;

                                // -方向
                                case Key.Prior:
                                    DataObj.DecQ();
                                    break;

                                // +方向
                                case Key.Next:
                                    DataObj.IncQ();
                                    break;

                                default:
                                    break;
                            }
                        }
                        break;

                    case OperationKind.GotFocus:
                        // Focus alone makes the point active but does not capture the pointer or
                        // set a drag mode.
                        DataObj.IsActive = true;
                        break;
                }
            }
            catch (Exception f)
            {
                // Any exception while handling input is logged and not rethrown.
                LoggingHelper.ErrorLog(f);
            }
        }

        //**********************************
        //  内部クラス
        //***********************************
        #region OperationCommand class
        /// <summary>
        /// マウスイベントハンドラ用ICommand
        /// </summary>
        private class OperationCommand : ICommand
        {
            #region Fields
            //***************************************
            //  Fields
            //***************************************
            private EQPointViewModel _viewModel = null;
            #endregion

            #region Constructors
            //***************************************
            //  Constructors
            //***************************************
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="viewModel"></param>
            public OperationCommand(EQPointViewModel viewModel)
            {
                // Holds the owning view model, which does all the work; the command keeps no state
                // of its own.
                _viewModel = viewModel;
            }
            #endregion

            #region Methods
            //---------------------
            //  ICommand
            //---------------------
            /// <summary>
            /// ICommand実行可能判定
            /// </summary>
            public bool CanExecute(object parameter)
            {
                // Returns true for every parameter, so the view never disables this command.
                return (true);
            }

            /// <summary>
            /// ICommand実行可能通知
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// ICommand実行
            /// </summary>
            /// <param name="parameter"></param>
            public void Execute(object parameter)
            {
                InputEventOperationCommandParam p = parameter as InputEventOperationCommandParam;
                // Parameters of any other type are ignored without error.
                if (p != null)
                {
                    _viewModel.DoOperation(p);
                }
            }

            /// <summary>
            /// ICommand実行可能通知イベント発行
            /// </summary>
            private void OnCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
            }
            #endregion
        }
        #endregion
    }
}
