/*
 * Passes a box-select flag from a view to the view model's active object. Execute converts the
 * command parameter to bool and calls ActiveObj.ChangeBoxSelect, and CanExecute always returns
 * true.
 */
using System;
using System.Windows.Input;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// ボックス選択を更新するコマンドクラス
    /// </summary>
    public class BoxSelectCommand : ICommand {
        IActiveExpressionViewModel _viewModel;
        public BoxSelectCommand(IActiveExpressionViewModel viewModel) {
            _viewModel = viewModel;

        }
        #region ICommand メンバ
        public bool CanExecute(object parameter) {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter) {
            // Convert.ToBoolean maps a null parameter to false and throws FormatException for a
            // string it cannot parse.
            bool bSelect = Convert.ToBoolean(parameter);
            _viewModel.ActiveObj.ChangeBoxSelect(bSelect);
        }
        void OnCanExecuteChanged() {
            if (CanExecuteChanged != null) {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
