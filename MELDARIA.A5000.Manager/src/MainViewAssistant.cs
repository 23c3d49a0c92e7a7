/*
 * Holds the flow main-view manager built from an SPVViewAssistant and hands out its view model by
 * view kind. SetUpMainViewAssistant must run before GetMainViewModel is asked for Flow, because
 * _manFlowMainView starts null and is used without a check.
 */
namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// メインビューアシスタントクラス
    /// </summary>
    public class MainViewAssistant
    {

        //--------------------------------------------------
        // private
        //--------------------------------------------------
        #region メインビュー

        /// <summary>
        /// フローのメインビューの管理を行う
        /// </summary>
        private FlowMainViewManager _manFlowMainView = null;
        #endregion

        //--------------------------------------------------
        // public
        //--------------------------------------------------
        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainViewAssistant() { }

        /// <summary>
        /// メインビューアシスタントを設定する
        /// </summary>
        /// <param name="assSPV"></param>
        public void SetUpMainViewAssistant(SPVViewAssistant assSPV)
        {
            //フローメインビューを設定
            _manFlowMainView = new FlowMainViewManager(assSPV);
        }

        #endregion

        //--------------------------------------------------
        // public
        //--------------------------------------------------
        #region メインビュー

        /// <summary>
        /// メインビューモデルを取得する
        /// </summary>
        /// <param name="vk"></param>
        /// <returns></returns>
        public MELDARIA.A5000.Data.IMainViewModel GetMainViewModel(MELDARIA.A5000.Data.MainViewKind vk)
        {
            // Only Flow is served; every other kind falls through to return null.
            switch (vk)
            {
                case Data.MainViewKind.Flow:
                    // Returns what the current flow manager exposes at call time; calling
                    // SetUpMainViewAssistant again replaces that manager.
                    return _manFlowMainView.MainViewModel;
                default:
                    break;
            }
            return null;
        }

        #endregion
    }
}
