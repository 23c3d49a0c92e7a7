/*
 * Hosts the EQ editor view and lets the user drag a selected point view out of m_SelPart while a
 * half-transparent copy of it follows the cursor. A routed select event records which
 * EQSelPointView becomes DragSource, and a left-button press on m_SelPart records the start point.
 * A mouse move past the system drag distance then starts a blocking DoDragDrop. Mouse-up, or the
 * end of the drag, clears the start point and the source. While the drag runs, QueryContinueDrag
 * keeps moving a topmost, borderless window painted from a VisualBrush of the source. Win32 calls
 * make that window layered and transparent to mouse input.
 */
using System.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Interop;
using MELDARIA.A5000.PartsCtrl;
using System.Runtime.InteropServices;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// DSP Editor2-EQ-用ビュー
    /// </summary>
    public partial class EQCtrlView : UserControl
    {

        /// <summary>
        /// Maps each routed event to its handler; the constructor registers every entry with
        /// AddHandler, so adding an entry here is enough to hook another event raised by child
        /// views.
        /// </summary>
        private Dictionary<RoutedEvent,Delegate> m_dicHandler = new Dictionary<RoutedEvent,Delegate>();

        /// <summary>
        /// 構築
        /// </summary>
        public EQCtrlView()
        {
            try
            {
                InitializeComponent();
                
                //以下xamlのDrag&Drop処理に関するもの。
                m_SelPart.PreviewMouseLeftButtonDown += Window_PreviewMouseLeftButtonDown;
                // Move and up are watched on the whole view, while down is watched only on
                // m_SelPart.
                PreviewMouseMove += Window_PreviewMouseMove;
                PreviewMouseUp += Window_PreviewMouseUp;

                // EQSelPointView raises this routed event when a point view is selected; catching
                // it on the whole view records that view as the element a later drag will carry.
                m_dicHandler[EQSelPointView.EQSelPointViewSelectEvent] = new RoutedEventHandler(EQSelPointView_Select);
                foreach(var pair in m_dicHandler) {
                    this.AddHandler(pair.Key,pair.Value);
                }
            }
            catch (Exception ex)
            {

                LoggingHelper.ErrorLog(ex);
                // Logs and then rethrows, so a failure while loading the XAML still fails
                // construction.
                throw ex;
            }
        }

        void EQSelPointView_Select(object sender, RoutedEventArgs e) {
            try {
                // OriginalSource is used rather than sender, because sender is this view, where
                // the handler is attached; events whose source is not an EQSelPointView are
                // ignored.
                var view = e.OriginalSource as EQSelPointView;
                if(view != null) {
                    this.DragSource = view;
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ドラッグセル元プロパティ
        /// </summary>
        public FrameworkElement DragSource
        {
            get { return this._dragSource; }
            // Set only by the select handler and cleared on mouse-up or after a drag, so it is
            // null unless a point view was selected first; StartDragWindow does nothing while it
            // is null.
            private set { this._dragSource = value; }
        }

        /// <summary>
        /// ドラッグセル先プロパティ
        /// </summary>
        public FrameworkElement DragTarget
        {
            get { return null; }
        }

        private FrameworkElement _dragSource = null;//ドラッグ元
        /// <summary>
        /// The default (0,0) marks that no press is pending, and the move handler acts only when
        /// the point differs from it; a press recorded at exactly (0,0) is treated the same as
        /// none.
        /// </summary>
        private Point _startPoint = new Point();//ドラッグ開始点
        /// <summary>
        /// ドラッグ元要素判定。
        /// セル要素から始まること
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only presses on a ContentControl whose content is an EQSelPartViewModel record a
            // start point; the event is left unhandled, so clicks below it still arrive.
            ContentControl cc = (sender as ContentControl);
            if (cc != null)
            {
                EQSelPartViewModel cell = cc.Content as EQSelPartViewModel;
                if (cell != null && cell != null)
                {
                    //e.Handledを呼ぶと下位のクリックイベントが呼ばれずにドラッグが開始されるが
                    //e.Handledを呼ばないと右側リストのドラッグが開始されなくなる
                    _startPoint = e.GetPosition(null);
                }
            }
        }
        /// <summary>
        /// 要素ドラッグ処理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Runs for every mouse move over the view; nothing happens until a press was recorded,
            // and no second drag starts while IsDragging is true.
            if (_startPoint != new Point())
            {
                if (e.LeftButton == MouseButtonState.Pressed && !this.IsDragging)
                {
                    // The drag starts only when the event's Source is an EQCtrlView.
                    EQCtrlView window = e.Source as EQCtrlView;
                    if (window != null)
                    {
                        if (_startPoint != new Point())
                        {
                            Point mousePos = e.GetPosition(null);
                            // The test is strictly greater than the system minimum: with a minimum
                            // of 4, start (100,50) and mouse (105,50) give |diff.X| = 5 and start
                            // the drag, while (104,50) gives 4 and does not.
                            Vector diff = _startPoint - mousePos;
                            if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                            {
                                // StartDragWindow blocks inside DoDragDrop until the drop ends and
                                // resets all drag state before it returns.
                                StartDragWindow(DragSource);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the press and the source on any button release, so a later move needs a new press
        /// and a new selection before it can start a drag.
        /// </summary>
        private void Window_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _startPoint = new Point();
            DragSource = null;
        }


        private void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Turns off the default drag cursors; marking the event handled keeps WPF from
            // applying them.
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        private void DragSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // DoDragDrop raises this repeatedly while the drag runs, and each call moves the
            // floating window under the cursor; Action is never set, so whether the drag continues
            // follows the default rules.
            UpdateWindowLocation();
        }

        private void StartDragWindow(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }
            // Hook events
            this.GiveFeedback += new GiveFeedbackEventHandler(DragSource_GiveFeedback);
            // Handlers are attached for the length of one drag and detached at its end; removing
            // them with new delegate instances works because delegates to the same method and
            // target compare equal.
            this.QueryContinueDrag += new QueryContinueDragEventHandler(DragSource_QueryContinueDrag);

            // Set before the window is built and before the blocking DoDragDrop, so the move
            // handler will not start a nested drag in the meantime.
            this.IsDragging = true;
            CreateDragDropWindow(element);

            // Initialize the drag & drop operation
            DataObject dragData = new DataObject(DataFormats.Text, 1);
            // The window is shown first because DoDragDrop does not return until the drop or
            // cancel; after it returns, the window is closed and every piece of drag state is
            // reset.
            _dragdropWindow.Show();
            // The data object carries the Text format with the value 1, and Move is the only
            // effect allowed.
            DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
            DestroyDragDropWindow();

            this.IsDragging = false;
            _startPoint = new Point();
            DragSource = null;

            // Unhook events
            this.GiveFeedback -= new GiveFeedbackEventHandler(DragSource_GiveFeedback);
            this.QueryContinueDrag -= new QueryContinueDragEventHandler(DragSource_QueryContinueDrag);
        }

        private void CreateDragDropWindow(Visual dragElement)
        {
            // Builds a new borderless, transparent, topmost window owned by the main window and
            // sized to its content, with hit testing and dropping turned off, so it floats over
            // the application.
            _dragdropWindow = new Window();
            _dragdropWindow.WindowStyle = WindowStyle.None;
            _dragdropWindow.AllowsTransparency = true;
            _dragdropWindow.AllowDrop = false;
            _dragdropWindow.Background = null;
            _dragdropWindow.IsHitTestVisible = false;
            _dragdropWindow.SizeToContent = SizeToContent.WidthAndHeight;
            _dragdropWindow.Topmost = true;
            _dragdropWindow.ShowInTaskbar = false;
            _dragdropWindow.Owner = Application.Current.MainWindow;
            // The native handle exists only once SourceInitialized fires, so the extended style is
            // changed there; the current style is read and the layered and transparent flags are
            // OR-ed in, so mouse input passes through the window.
            _dragdropWindow.SourceInitialized += delegate(object sender, EventArgs args)
            {
                PresentationSource topWindow = PresentationSource.FromVisual(_dragdropWindow);
                IntPtr handle = ((HwndSource)topWindow).Handle;
                int extendedStyle = Win32.GetWindowLong(handle, Win32.GWL_EXSTYLE);
                Win32.SetWindowLong(handle, Win32.GWL_EXSTYLE, extendedStyle | Win32.WS_EX_LAYERED | Win32.WS_EX_TRANSPARENT);
            };

            Rectangle rect = new Rectangle();
            // The element is cast to FrameworkElement to read its size, so the argument must be
            // one; the rectangle takes the element's current rendered width and height.
            rect.Width = ((FrameworkElement)(object)dragElement).ActualWidth;
            rect.Height = ((FrameworkElement)(object)dragElement).ActualHeight;
            // A VisualBrush paints the live element, so the copy shows the element as it currently
            // looks, at half opacity.
            rect.Fill = new VisualBrush(dragElement);
            rect.Opacity = 0.5;

            _dragdropWindow.Content = rect;

            UpdateWindowLocation();
        }

        private void DestroyDragDropWindow()
        {
            if (_dragdropWindow != null)
            {
                _dragdropWindow.Close();
                // Set to null so that UpdateWindowLocation stops moving the window once the drag
                // is over.
                _dragdropWindow = null;
            }
        }

        private void UpdateWindowLocation()
        {
            if (_dragdropWindow != null)
            {
                Win32.POINT w32Mouse;
                // If the cursor position cannot be read, the window stays where it is for this
                // tick.
                if (!Win32.GetCursorPos(out w32Mouse))
                {
                    return;
                }
                // Centres the window on the cursor: a cursor at (500,300) and a 120 by 40 window
                // give Left 440 and Top 280.
                _dragdropWindow.Left = w32Mouse.X - _dragdropWindow.ActualWidth / 2;
                _dragdropWindow.Top = w32Mouse.Y - _dragdropWindow.ActualHeight / 2;
            }
        }


        private bool _IsDragging = false;
        /// <summary>
        /// True only while StartDragWindow is running; the move handler reads it to avoid starting
        /// a nested drag.
        /// </summary>
        public bool IsDragging
        {
            get { return _IsDragging; }
            set { _IsDragging = value; }
        }

        private Window _dragdropWindow;
    }

    // ドラッグ中にツールチップのように表示するウィンドウをWindows APIで操作するのに必要。
    public static class Win32
    {
        /// <summary>
        /// Index of the extended window style passed to GetWindowLong and SetWindowLong.
        /// </summary>
        public static int GWL_EXSTYLE = -20;
        /// <summary>
        /// Extended style flags that CreateDragDropWindow adds to the floating window: layered, and
        /// transparent to mouse input.
        /// </summary>
        public static int WS_EX_LAYERED = 0x80000;
        public static int WS_EX_TRANSPARENT = 0x00000020;

        /// <summary>
        /// Sequential layout keeps X and then Y as two 32-bit ints, the layout that GetCursorPos
        /// writes into.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Fills pt with the cursor's position in screen coordinates and returns false when the
        /// call fails.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT pt);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Replaces the value at nIndex; CreateDragDropWindow reads the old style first so that the
        /// existing flags are kept.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int newVal);
    }
    //EOF
}
