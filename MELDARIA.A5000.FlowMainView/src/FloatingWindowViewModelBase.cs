/*
 * Base for floating-window view models. Each instance is tied to one view kind and reads that
 * kind's state and rectangle objects from the ViewSettings singleton on every access. The window
 * is shown only while the state object is both visible and floating; the constructor computes this
 * once and then keeps it in step by listening to the state object's change events. The bound
 * position and size properties write straight into the rectangle object. The Loaded command
 * re-pushes the bounds to the view, and the Closing command turns floating off when the user
 * closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// フロートウインドウViewModelの基幹クラス
    /// </summary>
    public abstract class FloatingWindowViewModelBase : ViewModelBase
    {
        #region メンバフィールド
        /// <summary>ウインドウvisible用メンバ</summary>
        private bool m_bWndVisible;
        /// <summary>
        /// OnLoadedイベント処理用コマンドオブジェクトを保持するメンバ
        /// </summary>
        private ICommand _cmdLoaded;
        /// <summary>
        /// OnClosingイベント処理用コマンドオブジェクトを保持するメンバ
        /// </summary>
        private ICommand _cmdClosing;

        #endregion メンバフィールド

        #region コンストラクタ
        /// <summary>
        /// 基本ウインドウViewModelコンストラクタ
        /// </summary>
        /// <param name="nViewKind">対象View種別</param>
        protected FloatingWindowViewModelBase(ManagedViewKind nViewKind)
        {
            try
            {
                // ViewKind must be set before StateDataObj is read below, because that property
                // looks up the state object by this kind.
                ViewKind = nViewKind;
                //初期化用のウインドウ状態
                m_bWndVisible = StateDataObj.Visible && StateDataObj.IsFloating;
                // 対象ViewStateDataObjのプロパティ変更通知を登録
                StateDataObj.PropertyChanged += StateDataObj_PropertyChanged;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // Construction failures are logged and rethrown, so the derived view model is
                // never created after a failed setup.
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>Viewの種別</summary>
        public ManagedViewKind ViewKind { get; private set; }

        ///<summary>ビュー情報格納クラスプロパティ</summary>
        public ViewStateDataObj StateDataObj { get { return ViewSettings.Instance.GetViewStateData(ViewKind); } }

        /// <summary>矩形情報格納クラスプロパティ</summary>
        public ViewRectBoundsDataObj RectDataobj { get { return ViewSettings.Instance.GetViewRectData(ViewKind); } }

        /// <summary>フロートウインドウのタイトルプロパティ </summary>
        public string WndTitle { get { return string.Format("{0}View", ViewKind); } }

        /// <summary>フロートウインドウのアイコンプロパティ</summary>
        public ImageSource WndIcon
        {
            get
            {
                // Always returns null, so the view model supplies no icon.
                return null;
            }
        }

        /// <summary>フロートウインドウのLeftプロパティ</summary>
        public double WndLeft
        {
            get { return RectDataobj.Left; }
            set
            {
                // The int cast truncates the fractional part, so a left edge of 120.7 is stored as
                // 120 and is read back as 120.
                RectDataobj.Left = (int)value;
                OnPropertyChanged("WndLeft");
            }
        }

        /// <summary>フロートウインドウのTopプロパティ</summary>
        public double WndTop
        {
            get { return RectDataobj.Top; }
            set
            {
                RectDataobj.Top = (int)value;
                OnPropertyChanged("WndTop");
            }
        }

        /// <summary>フロートウインドウのWidthプロパティ</summary>
        public double WndWidth
        {
            get { return RectDataobj.Width; }
            set
            {
                RectDataobj.Width = (int)value;
                OnPropertyChanged("WndWidth");
            }
        }

        /// <summary>フロートウインドウのheightプロパティ</summary>
        public double WndHeight
        {
            get { return RectDataobj.Height; }
            set
            {
                RectDataobj.Height = (int)value;
                OnPropertyChanged("WndHeight");
            }
        }

        /// <summary>フロートウインドウのVisibleプロパティ</summary>
        public bool WndVisible
        {
            get { return m_bWndVisible; }
            set
            {
                // The setter raises the notification even when the value is unchanged. It does not
                // write back to the state object, so the stored visible and floating flags are
                // unaffected.
                m_bWndVisible = value;
                OnPropertyChanged("WndVisible");
            }
        }

        /// <summary>フロートなし時のVisibleプロパティ</summary>
        public bool ViewVisible
        {
            get { return StateDataObj.Visible; }
            set
            {
                // Writing here updates the shared state object; if that object reports the change,
                // the handler below recomputes WndVisible from the new pair of flags.
                StateDataObj.Visible = value;
                OnPropertyChanged("ViewVisible");
            }
        }

        /// <summary>フロートのVisibleプロパティ</summary>
        public bool WndFloating
        {
            get { return StateDataObj.IsFloating; }
            set
            {
                StateDataObj.IsFloating = value;
                OnPropertyChanged("WndFloating");
            }
        }

        /// <summary>
        /// OnLoadedイベント処理用コマンドを取得するプロパティ
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // The command is created lazily on first read, and the same instance is returned
                // afterwards.
                if (_cmdLoaded == null)
                    _cmdLoaded = new LoadedCmd(this);
                return _cmdLoaded;
            }
        }

        /// <summary>
        /// OnClosingイベント処理用コマンドを取得するプロパティ
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (_cmdClosing == null)
                    _cmdClosing = new ClosingCmd(this);
                return _cmdClosing;
            }
        }

        #endregion プロパティ

        #region プライベートメソッド

        /// <summary>
        /// ViewStateDataObjのプロパティ変更通知時処理
        /// </summary>
        /// <param name="sender">作成者</param>
        /// <param name="e">プロパティ変更イベント情報</param>
        /// <remarks>Viewの特性情報更新あったら通知する</remarks>
        private void StateDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only the two flags that decide window visibility matter here; other property
                // changes on the state object are ignored.
                if (e.PropertyName == "Visible" || e.PropertyName == "IsFloating")
                {
                    // For example, Visible true with IsFloating false hides the window, while both
                    // flags true shows it.
                    if (ViewVisible && WndFloating)
                        WndVisible = true;
                    else
                        WndVisible = false;
                }
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion プライベートメソッド

        #region nested class部

        /// <summary>
        /// Loaded時処理用コマンドクラス
        /// </summary>
        private class LoadedCmd : ICommand
        {
            private FloatingWindowViewModelBase _viewModel;

            public LoadedCmd(FloatingWindowViewModelBase viewModel)
            {
                _viewModel = viewModel;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                // Raising change notices for all four bounds makes the bound window read its
                // position and size back from the stored rectangle once it has loaded.
                _viewModel.OnPropertyChanged("WndLeft");
                _viewModel.OnPropertyChanged("WndTop");
                _viewModel.OnPropertyChanged("WndWidth");
                _viewModel.OnPropertyChanged("WndHeight");
            }

            private void OnCanExecuteChanged()
            {
                var handler = CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private class ClosingCmd : ICommand
        {
            private FloatingWindowViewModelBase _viewModel;

            public ClosingCmd(FloatingWindowViewModelBase viewModel)
            {
                _viewModel = viewModel;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                // Floating is turned off before the window is hidden. If the state object reports
                // that change, the handler also sets WndVisible to false, so the explicit
                // assignment gives the same result either way.
                _viewModel.WndFloating = false;
                _viewModel.WndVisible = false;
            }

            private void OnCanExecuteChanged()
            {
                var handler = CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
        #endregion nested class部
    }
}
