using System.Windows;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ContentsViewからフロート表示された画面を構成するContentsViewModelのベース抽象クラス
    /// </summary>
    public abstract class ContentsViewModelBase : SPViewModelBase
    {
        /// <summary>
        /// Passes the box data straight to the base view model.
        /// </summary>
        public ContentsViewModelBase(IBoxDataObjBase data)
            : base(data)
        {
        }

    }//end of class ContentsViewModelBase

}//end of namespace MELDARIA.A5000.Data
