/*
 * Meter-box view manager for one channel that supplies a mono meter box view model built from the
 * box entity. The model is created on the first BoxViewModel read and cached in the base class
 * field, while the sub and contents view models stay null as the base class returns them.
 */
using MELDARIA.A5000.Data;
using MELDARIA.A5000.MeterCtrl;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// メーターボックスのManger基本クラス
    /// </summary>
    public class MeterCtrlManager : MeterViewManagerBase
    {
        #region << Constructor >>

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MeterCtrlManager(BoxEntity entBox)
            : base(entBox)
        {
        }

        #endregion

        #region << Property >>

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                //--------------------------------------------------------------------------------
                // 　データオブジェクトをメーターボックスビューモデルへアタッチ処理①　
                //--------------------------------------------------------------------------------
                if (this._BoxViewModel == null)
                {
                // Built from the entity alone, with no data object, unlike the signal-processing
                // managers.
                _BoxViewModel = new MonoMeterBoxViewModel(BoxEntity);
                    //メーター共通部のViewModel生成
                }
                return this._BoxViewModel;

            }
        }

        #endregion

    }
}
