/*
 * Extends the up-down base with a fixed horizontal layout, a popup menu that derived classes
 * supply through MenuViewModel, and mouse wheel stepping. ValueWheelCmd receives the wheel event
 * arguments and passes the delta to ValueWheelExecute. That method turns the delta into a count of
 * spin-up or spin-down steps, each run through the base's can-execute and execute methods.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// 上下ボタンを有するコントロールのViewModel基底
    /// </summary>
    public abstract class UpDownMenuCtrlViewModelBase : UpDownCtrlViewModelBase
    {
        protected IPopupMenuViewModel _MenuViewModel;

        protected UpDownMenuCtrlViewModelBase(DataModelBase objData)
            : base(objData, Orientation.Horizontal)
        {
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    _ValueWheelCmd = null;
                }
            }
            base.OnDispose(bDisposing);
        }

        public abstract IPopupMenuViewModel MenuViewModel { get; }


        #region ValueWheelCmd プロパティ宣言

        private ICommand _ValueWheelCmd;
        public ICommand ValueWheelCmd
		{
			get
			{
			  if (_ValueWheelCmd == null)
				{
					_ValueWheelCmd = new ValueWheelCommand(this);
				}
				
				return _ValueWheelCmd;
			}
		}
		#endregion

        /// <summary>
        /// テキストボックス上でのマウスホイール処理
        /// </summary>
        private class ValueWheelCommand : ICommand
        {
            public ValueWheelCommand(UpDownMenuCtrlViewModelBase viewModel)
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
                // Parameters that are not MouseWheelEventArgs, including null, are ignored.
                MouseWheelEventArgs mwargs = parameter as MouseWheelEventArgs;
                if(mwargs != null)
                {
                    _viewModel.ValueWheelExecute(mwargs.Delta);
                }
            }

            private void OnCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
            }

            private UpDownMenuCtrlViewModelBase _viewModel;
        }

        public virtual void ValueWheelExecute(int nDelta)
        {
            // Integer division truncates toward zero: a delta of 120 gives 1 step, 240 gives 3,
            // -120 gives -1, and 40 gives 0, which means no change.
            int nCount = nDelta / 80;

            if(nCount < 0)
            {
                // The post-increment compares before adding, so a count of -2 runs the body twice.
                // The can-execute check runs before each step, so reaching a limit stops further
                // changes without ending the loop.
                while(nCount++ < 0)
                {
                    if(SpinDownCanExecute())
                    {
                        SpinDownExecute();
                    }
                }
            }
            else
            {
                while(nCount-- > 0)
                {
                    if(SpinUpCanExecute())
                    {
                        SpinUpExecute();
                    }
                }
            }
        }

    }
}
