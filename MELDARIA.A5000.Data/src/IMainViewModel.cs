namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// MainViewに表示するビューモデルのインタフェース
    /// </summary>
    public interface IMainViewModel
    {
    }
}
