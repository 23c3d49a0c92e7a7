/*
 * Static helpers for EQ numbers. They round frequencies to three or four significant digits, step
 * frequency and gain, list grid frequencies, and map values to and from points in a graph
 * rectangle. Frequency stepping finds the unit of the last significant digit with
 * GetFreqUnitExponent, rounds to it, and clamps to the 20 Hz to 20 kHz limits in CONSTVALUE. The
 * graph mapping is logarithmic on X and linear on Y, and GetPos inverts GetGraphPoint.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// EQ演算の定数
    /// </summary>
    public static class CONSTVALUE
    {
        /// <summary>サンプリング周波数</summary>
        public const double FS = 48000.0;
        /// <summary>周波数の最小値</summary>
        public const double g_dFreqMin = 20.0;
        /// <summary>周波数の最大値</summary>
        public const double g_dFreqMax = 20000.0;
    }

    /// <summary>
    /// EQの周波数・ゲインの丸め、増減、グラフ座標変換
    /// </summary>
    public static class EQFunc
    {
        /// <summary>
        /// 周波数の分解能（有効桁数 LOW:3桁 HIGH:4桁）
        /// </summary>
        public enum FREQRESOLUTION
        {
            LOW,
            HIGH
        }

        /// <summary>
        /// グラフ縦軸の範囲とステップの上下限
        /// </summary>
        public struct MAXMIN
        {
            public double dMin;
            public double dMax;
            public double dStepMin;
            public double dStepMax;

            public MAXMIN(double dMin, double dMax, double dStepMin, double dStepMax)
            {
                this.dMin = dMin;
                this.dMax = dMax;
                this.dStepMin = dStepMin;
                this.dStepMax = dStepMax;
            }
        }

        /// <summary>
        /// GraphTypeModeの値順（Amplitude, Phase, GroupDelay, IN_EQ, FBS, OUT_EQ, ARC, SPEAKEREQ）
        /// </summary>
        public static readonly MAXMIN[] tbMaxMin = {
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
            new MAXMIN(-180.0, 180.0, 10.0, 90.0),
            new MAXMIN(-10.0, 60.0, 1.0, 20.0),
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
            new MAXMIN(-30.0, 30.0, 1.0, 15.0),
        };

        #region 周波数

        /// <summary>
        /// 有効桁数で周波数を丸める
        /// </summary>
        public static double RoundFreq(double dFreq, FREQRESOLUTION nResolution)
        {
            // 10の整数乗で割る・掛けるので、63.25 は 632.5 として四捨五入される
            int nExp = GetFreqUnitExponent(dFreq, nResolution);
            if (nExp >= 0)
            {
                double dUnit = Math.Pow(10.0, nExp);
                // Example: LOW at 1234.5 gives exponent 1 and unit 10. 123.45 rounds to 123, so
                // the result is 1230.
                return Math.Round(dFreq / dUnit, MidpointRounding.AwayFromZero) * dUnit;
            }
            // A negative exponent multiplies by a whole power of ten instead of dividing by a
            // fractional unit. For LOW at 63.25 the exponent is -1, 632.5 rounds away from zero to
            // 633, and the result is 63.3.
            double dScale = Math.Pow(10.0, -nExp);
            return Math.Round(dFreq * dScale, MidpointRounding.AwayFromZero) / dScale;
        }

        /// <summary>
        /// 小数点以下0桁に丸める
        /// </summary>
        public static double RoundFreq(double dFreq)
        {
            // This overload ignores resolution and rounds to whole hertz.
            return Math.Round(dFreq, 0);
        }

        /// <summary>
        /// 周波数を分解能の単位でdStep分上げる
        /// </summary>
        public static double IncFreq(double dFreq, bool bFine, double dStep = 1.0)
        {
            // bFine selects four significant digits; otherwise three are used.
            FREQRESOLUTION nResolution = bFine ? FREQRESOLUTION.HIGH : FREQRESOLUTION.LOW;
            // Example coarse step from 1000: the unit is 10, so the result is 1010. From 20000 the
            // raw 20100 is clamped back to 20000.
            double dNewFreq = RoundFreq(dFreq + GetFreqUnit(dFreq, nResolution) * dStep, nResolution);
            return Math.Min(dNewFreq, CONSTVALUE.g_dFreqMax);
        }

        /// <summary>
        /// 周波数を分解能の単位でdStep分下げる
        /// </summary>
        public static double DecFreq(double dFreq, bool bFine, double dStep = 1.0)
        {
            FREQRESOLUTION nResolution = bFine ? FREQRESOLUTION.HIGH : FREQRESOLUTION.LOW;
            // 桁が変わる値（1000など）から下げる時は下の桁の単位を使う
            double dNewFreq = RoundFreq(dFreq - GetFreqUnit(dFreq * 0.99999, nResolution) * dStep, nResolution);
            return Math.Max(dNewFreq, CONSTVALUE.g_dFreqMin);
        }

        /// <summary>
        /// 目盛り線を引く周波数（各桁の1～9倍）
        /// </summary>
        public static List<double> GetFreqGridGuide(double dMin, double dMax)
        {
            return GetFreqGuide(dMin, dMax, new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        }

        /// <summary>
        /// 目盛り文字を表示する周波数（各桁の1,2,5倍）
        /// </summary>
        public static List<double> GetFreqTextGuide(double dMin, double dMax)
        {
            return GetFreqGuide(dMin, dMax, new double[] { 1, 2, 5 });
        }

        private static List<double> GetFreqGuide(double dMin, double dMax, double[] aryFactor)
        {
            List<double> lstFreq = new List<double>();
            // Decades run 10, 100, 1000 and 10000, and nothing below 10 is ever produced. With
            // factors 1, 2, 5 over the range 20 to 20000, the list is 20, 50, 100, 200, 500, 1000,
            // 2000, 5000, 10000, 20000.
            for (double dDecade = 10.0; dDecade <= CONSTVALUE.g_dFreqMax; dDecade *= 10.0)
            {
                foreach (double dFactor in aryFactor)
                {
                    double dFreq = dDecade * dFactor;
                    if (dFreq >= dMin && dFreq <= dMax)
                    {
                        lstFreq.Add(dFreq);
                    }
                }
            }
            return lstFreq;
        }

        private static double GetFreqUnit(double dFreq, FREQRESOLUTION nResolution)
        {
            return Math.Pow(10.0, GetFreqUnitExponent(dFreq, nResolution));
        }

        private static int GetFreqUnitExponent(double dFreq, FREQRESOLUTION nResolution)
        {
            int nDigits = (nResolution == FREQRESOLUTION.HIGH) ? 4 : 3;
            // dFreq must be positive for Log10 to give a usable exponent. Example HIGH at 1234.5:
            // floor(3.09) is 3, minus 3, gives exponent 0, i.e. a unit of 1 Hz.
            return (int)Math.Floor(Math.Log10(dFreq)) - (nDigits - 1);
        }

        #endregion

        #region ゲイン

        /// <summary>
        /// ゲインを刻み幅で丸める
        /// </summary>
        public static double RoundGain(double dGain, double dIncrements)
        {
            // The inner round snaps to a multiple of dIncrements. The outer round to one decimal
            // removes floating residue such as 0.30000000000000004. Example: 2.26 with 0.5 gives
            // 4.52, which rounds to 5, giving 2.5. dIncrements must be non-zero.
            return Math.Round(Math.Round(dGain / dIncrements, MidpointRounding.AwayFromZero) * dIncrements, 1);
        }

        public static double IncGain(double dGain, double dStep)
        {
            // No rounding or range limit is applied here, unlike IncFreq.
            return dGain + dStep;
        }

        public static double DecGain(double dGain, double dStep)
        {
            return dGain - dStep;
        }

        #endregion

        #region グラフ座標

        /// <summary>
        /// 周波数(対数)とゲイン(線形)をグラフ矩形内の座標にする
        /// </summary>
        public static Point GetGraphPoint(double dX, double dY, double dXMin, double dXMax, double dYMin, double dYMax, Rect rcGraph)
        {
            // X uses the log10 proportion. With a range of 20 to 20000 and a width of 300, 200 Hz
            // sits a third of the way across, at Left + 100. Y is flipped so that dYMax is at Top;
            // 0 dB in a -30..30 range with height 600 lands at Top + 300.
            double dPosX = rcGraph.Left + rcGraph.Width * (Math.Log10(dX) - Math.Log10(dXMin)) / (Math.Log10(dXMax) - Math.Log10(dXMin));
            double dPosY = rcGraph.Top + rcGraph.Height * (dYMax - dY) / (dYMax - dYMin);
            return new Point(dPosX, dPosY);
        }

        /// <summary>
        /// GetGraphPointの逆変換
        /// </summary>
        public static void GetPos(ref double dX, ref double dY, Point ptGraph, double dXMin, double dXMax, double dYMin, double dYMax, Rect rcGraph)
        {
            double dLogMin = Math.Log10(dXMin);
            double dLogMax = Math.Log10(dXMax);
            // Inverse example: Left + 100 with width 300 and a range of 20 to 20000 gives
            // 10^(1.301 + 1), which is 200 Hz.
            dX = Math.Pow(10.0, dLogMin + (ptGraph.X - rcGraph.Left) * (dLogMax - dLogMin) / rcGraph.Width);
            dY = dYMax - (ptGraph.Y - rcGraph.Top) * (dYMax - dYMin) / rcGraph.Height;
        }

        #endregion
    }
}
