/*
 * Abstract base for the view model of a control with up and down buttons. The two spin commands
 * call the derived IncValue and DecValue, gated by SpinUpCanExecute and SpinDownCanExecute, which
 * allow every step unless overridden. Derived classes expose the current value through UpDownValue
 * and can set OldValue, while the layout orientation is fixed at construction. Each command is
 * created on first read and dropped on dispose.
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
    public abstract class UpDownCtrlViewModelBase : DataViewModelBase
    {
        protected UpDownCtrlViewModelBase(DataModelBase objData, Orientation nOrientationMode)
            : base(objData)
        {
            try
            {
                OrientationMode = nOrientationMode;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            // The command references are cleared only on the first disposing call, but the base
            // OnDispose runs on every call.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    _SpinUpCommand = null;
                    _SpinDownCommand = null;
                }
            }
            base.OnDispose(bDisposing);
        }

        public Orientation OrientationMode { get; protected set; }

        protected DataModelBase DataObj
        {
            get
            {
                // Exposes the base's data model to derived classes under this name.
                return _data;
            }
        }

        public double OldValue { get; protected set; }

        public abstract double UpDownValue { get; }
        
        protected abstract void IncValue();
        protected abstract void DecValue();

            #region SpinUpCommand プロパティ宣言

        //Spin Upの場合、数値をインクリメントする
        private ICommand _SpinUpCommand;
        public ICommand SpinUpCommand
		{
			get
			{
				if (_SpinUpCommand == null)
				{
					// The command uses SpinUpCanExecute as its check, so an override that returns
					// false, for example at an upper limit, blocks the step.
					_SpinUpCommand = new MVVMHelper.DelegateCommand(this.SpinUpExecute, this.SpinUpCanExecute);
				}
				
				return _SpinUpCommand;
			}
		}
		#endregion

		#region SpinDownCommand プロパティ宣言

        //Spin Downの場合、数値をデクリメントする
        private ICommand _SpinDownCommand;
        public ICommand SpinDownCommand
		{
			get
			{
				if (_SpinDownCommand == null)
				{
					_SpinDownCommand = new MVVMHelper.DelegateCommand(this.SpinDownExecute, this.SpinDownCanExecute);
				}
				
				return _SpinDownCommand;
			}
		}
		#endregion

        /// <summary>
        /// True unless a derived class overrides it.
        /// </summary>
        public virtual bool IsEnableCtrl
        {
            get
            {
                return true;
            }
        }

        #region ICommand処理

        //インクリメント
        public void SpinUpExecute()
        {
            IncValue();
        }

        public virtual bool SpinUpCanExecute()
        {
            return true;
        }

        //デクリメント
        public void SpinDownExecute()
        {
            DecValue();
        }

        public virtual bool SpinDownCanExecute()
        {
            return true;
        }
        #endregion
    }
}
