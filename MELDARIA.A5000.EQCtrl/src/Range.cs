/*
 * A plain minimum and maximum pair for a graph axis; nothing checks their order.
 */
namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// グラフ軸の範囲（最小値・最大値）
    /// </summary>
    public struct Range
    {
        public double dMin;
        public double dMax;

        public Range(double dMin, double dMax)
        {
            this.dMin = dMin;
            this.dMax = dMax;
        }
    }
}
