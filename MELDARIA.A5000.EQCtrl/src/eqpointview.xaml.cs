/*
 * Code-behind for the EQ point control plus the capture helpers it uses. EQPointView creates an
 * InputEventManager on its LayoutRoot canvas and exposes it. When the cursor is still over the
 * control once its timer fires, the view sends the view model's OpeCommand a left-button-down
 * operation with no event arguments. InputEventManager captures or releases mouse or touch on the
 * canvas and stores the press point relative to the canvas. Through the ActionPointManager
 * singleton it also records the press point relative to the main window and which element each
 * device pressed. Every InputEventManager shares that single ActionPointManager, so a release
 * clears the one stored main-window press point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace MELDARIA.A5000.EQCtrl
{
    public partial class EQPointView : UserControl, IInputEventManager
    {
        /// <summary>
        /// Built once in the constructor and never replaced; callers reach it through the
        /// InputEventManager property.
        /// </summary>
        InputEventManager _IEManager;
        /// <summary>
        /// Null until the first cursor query creates it; after that the same timer is reused.
        /// </summary>
        DispatcherTimer _focusTimer;
        public InputEventManager InputEventManager { get { return _IEManager; } }

        public EQPointView()
        {
            InitializeComponent();

            // A cursor query starts the single 200 ms one-shot timer unless it is already running;
            // a burst of queries leads to one check, 200 ms after the first.
            this.QueryCursor += new QueryCursorEventHandler(QueryCursorEventHandler);
            
            // Created after InitializeComponent because LayoutRoot, the canvas it wraps, is set up
            // from the XAML there.
            _IEManager = new InputEventManager(LayoutRoot);
        }

        private void QueryCursorEventHandler(object sender, QueryCursorEventArgs e)
        {
            try
            {
                //リスナーカーソル状態開始でタイマーを起動する
                if (_focusTimer == null)
                {
                    _focusTimer = new DispatcherTimer();
                    _focusTimer.Tick += new EventHandler(OnFocusTimeout);
                    //リスナーカーソル状態持続の最短時間を200msecと仮定して
                    //間隔(Interval)を200msecに設定する
                    _focusTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                }
                if (!_focusTimer.IsEnabled)
                {
                    _focusTimer.Start(); //タイマーを起動
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        private void OnFocusTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                // Stopped first so each start gives exactly one tick; the next cursor query starts
                // it again.
                timer.Stop();

                // マウスカーソルの位置を取得
                Point position = Mouse.GetPosition(this);

                //このコントロールの外だったら何もしない
                if (position.X < 0 || this.ActualWidth <= position.X)
                {
                    return;
                }
                if (position.Y < 0 || this.ActualHeight <= position.Y)
                {
                    return;
                }

                // Without an EQPointViewModel as data context, nothing is sent.
                EQPointViewModel viewModel = this.DataContext as EQPointViewModel;
                if (viewModel != null)
                {
                    //1.Entrering -> LButtonDown
                    InputEventOperationCommandParam param = new InputEventOperationCommandParam(null, MELDARIA.UsabilityHelper.OperationKind.LeftButtonDown, this);
                    viewModel.OpeCommand.Execute(param);
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
    }

    /// <summary>
    /// Keeps only the canvas and its own press point; which device pressed where, and the
    /// main-window press point, are stored in ActionPointManager.
    /// </summary>
    public class InputEventManager
    {
        public InputEventManager(Canvas _canvas)
        {
            LayoutRoot = _canvas;
        }

        public Canvas LayoutRoot { get; private set; }

        public void DoCapture(InputEventArgs Args)
        {
            InputEventArgs e = Args;

            // Touch is tested first, then mouse. Other kinds of args capture nothing, but their
            // device and press points are still recorded below.
            var Te = Args as TouchEventArgs;
            var Me = Args as MouseEventArgs;
            if (Te != null)
            {
                LayoutRoot.CaptureTouch(Te.TouchDevice);
            }
            else if (Me != null)
            {
                LayoutRoot.CaptureMouse();
            }

            // 押したデバイスの押した時のコントロールを記憶する
            ActionPointManager.Instance.m_dicInputFE[e.Device] = LayoutRoot;

            // (メインウィンドウ基準)押したデバイスの押した時の点を記憶する
            ActionPointManager.Instance.SetDeviceDownPointRelativeToMainWindow(Args);

            // (このコントロール基準)押したデバイスの押した時の点を記憶する
            DeviceDownPointRelativeToThis = MELDARIA.UsabilityHelper.InputDeviceHelper.GetDevicePointRelativeToElement(Args, LayoutRoot);
        }
        /// <summary>
        /// The stored press data is cleared only when this canvas actually held the capture, so a
        /// release for a device captured elsewhere leaves it intact.
        /// </summary>
        public void ReleaseCapture(InputEventArgs Args)
        {
            InputEventArgs e = Args;

            var Te = Args as TouchEventArgs;
            var Me = Args as MouseEventArgs;

            bool Done = false;

            if (Te != null)
            {
                if (Te.TouchDevice.Captured == LayoutRoot)
                {
                    LayoutRoot.ReleaseTouchCapture(Te.TouchDevice);

                    Done = true;
                }
            }
            else if (Me != null)
            {
                if (Me.MouseDevice.Captured == LayoutRoot)
                {
                    LayoutRoot.ReleaseMouseCapture();

                    Done = true;
                }
            }

            if (Done)
            {
                // 押したデバイスを記憶しない
                if (ActionPointManager.Instance.m_dicInputFE.ContainsKey(e.Device))
                    ActionPointManager.Instance.m_dicInputFE.Remove(e.Device);


                // (メインウィンドウ基準)押したデバイスの押した時の点を記憶しない
                ActionPointManager.Instance.ClearDeviceDownPoint();

                // (このコントロール基準)押したデバイスの押した時の点を記憶しない
                DeviceDownPointRelativeToThis = new Point();
            }
        }
        /// <summary>
        /// Touch compares the device's Captured element with the canvas, while mouse asks the
        /// canvas itself; any other args, including null, report false.
        /// </summary>
        public bool IsCaptured(InputEventArgs Args)
        {
            TouchEventArgs Te = Args as TouchEventArgs;
            MouseEventArgs Me = Args as MouseEventArgs;

            if (Te != null)
            {
                return Te.TouchDevice.Captured == LayoutRoot;
            }
            else if (Me != null)
            {
                return LayoutRoot.IsMouseCaptured;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// このコントロール基準での、自身にマウスを下ろされた座標
        /// </summary>
        public Point DeviceDownPointRelativeToThis { get; private set; }
        /// <summary>
        /// このコントロール基準での、自身の中心点
        /// </summary>
        public Point CenterPoint
        {
            get
            {
                // Half the canvas's rendered size, e.g. (150, 40) for a 300 by 80 canvas, and (0,
                // 0) before layout.
                return new Point(LayoutRoot.ActualWidth / 2, LayoutRoot.ActualHeight / 2);
            }
        }
    }
    /// <summary>
    /// アクティブポイント管理
    /// </summary>
    public class ActionPointManager
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private static ActionPointManager m_Instance;
        /// <summary>
        /// アクティブポイント管理用インスタンスを取得する
        /// </summary>
        public static ActionPointManager Instance
        {
            // Created on first access and never replaced, so every control shares one dictionary
            // and one main-window press point.
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ActionPointManager();
                }
                return m_Instance;
            }
        }



        private ActionPointManager() { }

        /// <summary>
        /// (メインウィンドウ基準)入力デバイスの押下座標を取得する
        /// </summary>
        public Point DeviceDownPoint { get; private set; }

        /// <summary>
        /// (メインウィンドウ基準)入力デバイスの押下座標を記憶する
        /// </summary>
        public void SetDeviceDownPointRelativeToMainWindow(InputEventArgs ie)
        {
            DeviceDownPoint = MELDARIA.UsabilityHelper.InputDeviceHelper.GetDevicePointRelativeToMainWindow(ie);
        }
        /// <summary>
        /// (メインウィンドウ基準)入力デバイスの押下座標を初期化する
        /// </summary>
        public void ClearDeviceDownPoint()
        {
            // A default Point, (0, 0), stands for no press.
            DeviceDownPoint = new Point();
        }
        /// <summary>
        /// 入力デバイスが押された場所のUI要素を記憶する
        /// </summary>
        public Dictionary<InputDevice, FrameworkElement> m_dicInputFE = new Dictionary<InputDevice, FrameworkElement>();
    }
}
