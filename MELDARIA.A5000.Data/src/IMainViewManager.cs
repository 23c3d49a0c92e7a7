namespace MELDARIA.A5000.Data{
    /// <summary>
    /// MainViewを管理するマネージャーインターフェース
    /// WorkViewManager,SetupViewManager
    /// </summary>
    public interface IMainViewManager {
        /// <summary>
        /// MainViewModelへの参照を返す
        /// </summary>
        IMainViewModel MainViewModel {get; }
    }
}
