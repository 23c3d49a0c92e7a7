/*
 * EQ control view model for a SPEQ channel. It reuses EQCtrlViewModel unchanged and adds one
 * lazily created SPEQDataSerializeViewModel, which imports and exports the channel's filter
 * points.
 */
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// EQコントロールビューモデルクラス。
    /// </summary>
    public class SPEQCtrlViewModel : EQCtrlViewModel
    {
        #region << Constructors >>

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="objGraphLineInfo"></param>
        public SPEQCtrlViewModel(GraphMinMaxDataObj objData, SPEQChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
            :base(objData, objEQChnl, objGraphLineInfo)
        {
        }     // constructor

        #endregion

        #region << Public Properties >>
        /// <summary>
        /// シリアライズビューモデルクラス。
        /// </summary>
        public SPEQDataSerializeViewModel SerializeViewModel
        {
            get
            {
                // Created on first access and then cached. ChDataObj is cast with 'as', so if it
                // is not a SPEQChnlDataObj the serialize view model receives null.
                if (_SerializeViewModel == null)
                {
                    _SerializeViewModel = new SPEQDataSerializeViewModel(this.ChDataObj as SPEQChnlDataObj);
                }     // if
                // Later reads return the same instance, so the import and export commands bound
                // through it also stay the same objects.
                return _SerializeViewModel;
            }     // get
        }     // SerializeViewModel
        #endregion

        #region << Private Fields >>
        /// <summary>
        /// シリアライズビューモデルクラス。
        /// </summary>
        private SPEQDataSerializeViewModel _SerializeViewModel;
        #endregion
    }     // SPEQCtrlViewModel
}     // MELDARIA.A5000.SPEQCtrl
