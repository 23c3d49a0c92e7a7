using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data; //PopupMenuItemViewModel
using System.ComponentModel; //PropertyChangedEventArgs

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// マイメニューアイテム-用モデル
    /// </summary>
    public class QMenuItemViewModel : PopupMenuItemViewModel
    {
        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="sHeader"></param>
        /// <param name="nQIndex"></param>
        public QMenuItemViewModel(string sHeader, int nQIndex)
            : base(nQIndex, sHeader, null, 12)
        {
        }
    }
    //EOF
}
