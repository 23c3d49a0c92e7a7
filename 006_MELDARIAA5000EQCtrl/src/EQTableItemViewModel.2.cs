using System.Windows;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQPointTableに使用するEQPointTableItemViewModelクラス
    /// </summary>
    public class EQTableItemViewModel : EQPointInfoViewModelBase
    {
        #region Fields
        //******************************
        //  Fields
        //******************************
        //-------------------
        //  Point
        //-------------------
        protected EQPointItemViewModel _PointItemViewModel;
        #endregion

        #region Constructors
        //*****************************************
        //  Constructors
        //*****************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">FilterInfo</param>
        public EQTableItemViewModel(EQPointDataObj objData)
            : base(objData)
        {

        }
        #endregion

        #region Properties
        //*****************************
        //  Point
        //*****************************
        /// <summary>
        /// ポイントViewModel
        /// </summary>
        public EQPointItemViewModel PointItemViewModel
        {
            get
            {
                if (_PointItemViewModel == null)
                {
                    // Built from the base class's data object, so table row and point show the
                    // same data.
                    _PointItemViewModel = new EQPointItemViewModel(EQDataObj);
                }

                return (_PointItemViewModel);
            }
        }
        #endregion
    }
}
