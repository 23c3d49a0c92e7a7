using System;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// コンテントのビューモデルが持つべきインタフェース
    /// </summary>
    public interface IContentsViewModel : IDisposable {

        /// <summary>
        /// コンテンツの名前を返す
        /// </summary>
        string ViewName { get;}
    }
}
