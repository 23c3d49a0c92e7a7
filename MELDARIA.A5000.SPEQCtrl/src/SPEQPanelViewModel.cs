using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQパネルビューモデルクラス。
    /// </summary>
    public class SPEQPanelViewModel : EQPanelViewModel
    {
        #region << Constructors >>
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData"></param>
        public SPEQPanelViewModel(EQPointDataObj objData)
            : base(objData)
        {
        }     // constructor
        #endregion

        #region << Public Properties >>
        /// <summary>
        /// EQデータクラス。
        /// </summary>
        public EQPointDataObj EQDataObj
        {
            // Returns null when the underlying data is not an EQPointDataObj.
            get { return _data as EQPointDataObj; }
        }     // EQDataObj
        #endregion
    }     // class SPEQPanelViewModel
}     // namesapece
