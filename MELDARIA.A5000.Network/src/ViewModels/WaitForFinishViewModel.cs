/*
 * Backs a wait dialog that shows a message and can be closed from code. CloseDialog raises a Close
 * window action under the key "WindowAction", which the view must listen for.
 */
using System.Windows;
using Livet;
using Livet.Messaging;
using Livet.Messaging.Windows;

namespace MELDARIA.A5000.Network.ViewModels
{
    class WaitForFinishViewModel : ViewModel
    {
        #region プロパティ定義
        private string _message;
        public string Message 
        { 
            get
            {
                return _message;
            }
            set
            {
                // The change notification is raised on every set, even when the value is
                // unchanged.
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }
        #endregion

        #region 公開メソッド

        public void CloseDialog()
        {
            var message = new WindowActionMessage("WindowAction", WindowAction.Close);
            Messenger.Raise(message);
        }

        #endregion
    }
}
