/*
 * MenuItemViewModel holds one menu entry's index, header, command, and checked and enabled state,
 * with notifications for the two states. PopupMenuItemViewModel derives a grid column and row from
 * the index and TurnCount. PopupMenuSelectCommand passes a selection to an IPopupMenuViewModel:
 * CanExecute asks that view model's CanSelectMenu, and Execute converts the command parameter to
 * an int and hands it to SetIndex.
 */
using System;
using System.Windows.Input;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class MenuItemViewModel : ViewModelBase
    {
        #region 初期化
        /// <summary>
        /// メニューに表示する項目
        /// </summary>
        /// <param name="nIndex">メニューのインデックス。</param>
        /// <param name="strHeader">メニューに表示する文言</param>
        /// <param name="Cmd">選択時実行するコマンド</param>
        /// <param name="bEnable">項目の有効/無効</param>
        public MenuItemViewModel(int nIndex, string strHeader, ICommand Cmd, bool bEnable)
        {
            try
            {
                this.Index = nIndex;
                this.Header = strHeader;
                this.MenuCommand = Cmd;
                // Each new item starts unchecked. Assigning through the properties raises the
                // change notifications.
                this.IsChecked = false;
                this.IsEnabled = bEnable;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Items created without an enabled flag are enabled.
        /// </summary>
        public MenuItemViewModel(int nIndex, string strHeader, ICommand Cmd)
            : this(nIndex, strHeader, Cmd, true)
        {
        }

        /// <summary>
        /// Creates an enabled item with no command.
        /// </summary>
        public MenuItemViewModel(int nIndex, string strHeader)
            : this(nIndex, strHeader, null)
        {
        }
        #endregion

        #region プロパティ
        public int Index
        {
            get;
            private set;
        }
        public string Header
        {
            get;
            private set;
        }
        public ICommand MenuCommand
        {
            get;
            set;
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        private bool _IsEnabled;
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// The base item has no icon. Subclasses can override this to supply one.
        /// </summary>
        public virtual ContentElement Icon {
            get {return null;}
        }
        #endregion

    }

    public class PopupMenuItemViewModel : MenuItemViewModel
    {
        public PopupMenuItemViewModel(int nIndex, string strHeader, ICommand Cmd, int nTurnCount)
            : base(nIndex, strHeader, Cmd)
        {
            try
            {
                this.TurnCount = nTurnCount;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public int TurnCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Items fill one column of TurnCount rows before moving on to the next column. With a
        /// TurnCount of 4, an Index of 6 gives Col 1 and Row 2. A TurnCount of 0 throws
        /// DivideByZeroException on either getter.
        /// </summary>
        public virtual int Col
        {
            get
            {
                return Index / TurnCount;
            }
            // The assigned value is ignored; Col and Row are always computed from Index and
            // TurnCount.
            protected set { return; }
        }
        public virtual int Row
        {
            get
            {
                return Index % TurnCount;
            }
            protected set { return; }
        }

    }

    #region CommandClass
    public class PopupMenuSelectCommand : ICommand
    {
        private IPopupMenuViewModel _viewModel;

        public PopupMenuSelectCommand(IPopupMenuViewModel viewModel)
        {
            _viewModel = viewModel;
        }
        public bool CanExecute(object parameter)
        {
            return _viewModel.CanSelectMenu();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Convert.ToInt32 turns a null parameter into 0 and throws FormatException for a
        /// non-numeric string.
        /// </summary>
        public void Execute(object parameter)
        {
            _viewModel.SetIndex(Convert.ToInt32(parameter));
        }

        private void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
    #endregion

}
