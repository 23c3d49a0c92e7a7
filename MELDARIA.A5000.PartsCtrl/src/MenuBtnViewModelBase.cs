/*
 * Abstract base for a menu button view model. Derived classes supply the header text and the
 * refresh logic, and fill ItemViewModels with the menu entries. The view binds MenuBtnSelectCmd,
 * whose Execute converts its parameter to an item index and calls SelectExecute, which by default
 * only calls RefreshCheck. The command is created on first read and dropped on dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// メニューボタンViewModel抽象クラス
    /// </summary>
    public abstract class MenuBtnViewModelBase : DataViewModelBase
    {
         

        protected MenuBtnViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }

        protected override void OnDispose(bool bDisposing)
        {
            // The command reference is cleared only on the first disposing call, but the base
            // OnDispose runs on every call.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    _MenuBtnSelectCommand = null;
                }
            }
            base.OnDispose(bDisposing);
        }

        public abstract string HeaderText { get; }

        public virtual bool IsEnabledBtn
        {
            get
            {
                return true;
            }
        }

        public virtual double ItemWidth 
        { 
            get
            {
                return 150;
            }
        }

        protected ObservableCollection<MenuItemViewModel> _ItemViewModels = new ObservableCollection<MenuItemViewModel>();
		public ObservableCollection<MenuItemViewModel> ItemViewModels
		{
			get
			{
				return _ItemViewModels;
			}
		}

        #region MenuBtnSelectCommand プロパティ宣言

        //メニューBtnが選択された時に起動するコマンド
        private ICommand _MenuBtnSelectCommand;
		public ICommand MenuBtnSelectCmd
		{
			get
			{
                if (_MenuBtnSelectCommand == null)
				{
					_MenuBtnSelectCommand = new MenuBtnSelectCommand(this);
				}
				
				return _MenuBtnSelectCommand;
			}
		}
		#endregion
        /// <summary>
        /// アイテム選択時処理
        /// </summary>
        /// <param name="nIndex"></param>
        public virtual void SelectExecute(int nIndex)
        {
            // The base implementation ignores the index and only refreshes state through
            // RefreshCheck.
            RefreshCheck();
        }

        protected abstract void RefreshCheck();

        /// <summary>
        /// メニューアイテム選択コマンド
        /// </summary>
        private class MenuBtnSelectCommand : ICommand
        {
            public MenuBtnSelectCommand(MenuBtnViewModelBase viewModel)
            {
                _viewModel = viewModel;
            }
		
            public bool CanExecute(object parameter)
            {
                // Always true, so this command never disables the button.
                return true;
            }
		
            public event EventHandler CanExecuteChanged;
		
            public void Execute(object parameter)
            {
                // Convert.ToInt32 turns a null parameter into 0 and a numeric string such as "2"
                // into 2; a non-numeric string throws FormatException before SelectExecute runs.
                int nIndex = Convert.ToInt32(parameter);
                _viewModel.SelectExecute(nIndex);
            }
		
            private void OnCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
            }
		
            private MenuBtnViewModelBase _viewModel;
        }
    }
}
