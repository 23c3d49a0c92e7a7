/*
 * Keeps a channel's combined magnitude response in dB at 241 log-spaced frequencies from 20 Hz to
 * 20 kHz. Each coefficient set's contribution is added or subtracted, and summing dB values equals
 * the dB of the product of cascaded responses. Because terms are summed, an earlier contribution
 * can be removed with Sub using the same coefficients and kind. The frequency and cos/sin table is
 * built once and shared. Add, Sub and Clear do not raise FreqRespChanged; only
 * NotifyFreqRespChanged does.
 */
using System;
using System.Windows;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// チャンネル全体の周波数特性（各フィルタ係数の振幅特性[dB]の合計）
    /// </summary>
    public class FqQuals
    {
        /// <summary>
        /// 特性を求める周波数の数（20Hz～20kHzを1/24オクターブ毎）
        /// </summary>
        private const int FREQ_NUM = 241;

        /// <summary>
        /// Static, so the table is built once at type initialization from the CONSTVALUE constants
        /// and shared by every instance.
        /// </summary>
        private static readonly WAVEPARA[] m_tblWave = CreateWaveTable();

        private double[] m_aryAmplitude = new double[FREQ_NUM];

        /// <summary>
        /// 周波数特性が変更された
        /// </summary>
        public event EventHandler FreqRespChanged;

        /// <summary>
        /// 特性を0dBに戻す
        /// </summary>
        public void Clear()
        {
            // A new zeroed array replaces the old one, and no event is raised.
            m_aryAmplitude = new double[FREQ_NUM];
        }

        /// <summary>
        /// 係数の特性を加える
        /// </summary>
        /// <param name="coef">係数</param>
        /// <param name="nKind">0:EQ 1:ゲイン 2:ディレイ</param>
        public void Add(COEF coef, int nKind)
        {
            Apply(coef, nKind, 1.0);
        }

        /// <summary>
        /// 係数の特性を除く
        /// </summary>
        public void Sub(COEF coef, int nKind)
        {
            Apply(coef, nKind, -1.0);
        }

        public void NotifyFreqRespChanged()
        {
            if (FreqRespChanged != null)
            {
                FreqRespChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 振幅特性の曲線をグラフ座標で返す
        /// </summary>
        /// <param name="dlgGetPoint">周波数とゲインから座標を求める</param>
        /// <param name="bEnable">falseならフィルタを通さない(0dB)</param>
        public Point[] GetAmplitudeCurve(Func<double, double, Point> dlgGetPoint, bool bEnable)
        {
            Point[] aryPoint = new Point[FREQ_NUM];
            for (int i = 0; i < FREQ_NUM; i++)
            {
                // With bEnable false, every point is drawn at 0 dB while keeping its frequency
                // position.
                aryPoint[i] = dlgGetPoint(m_tblWave[i].dFreq, bEnable ? m_aryAmplitude[i] : 0.0);
            }
            return aryPoint;
        }

        private void Apply(COEF coef, int nKind, double dSign)
        {
            for (int i = 0; i < FREQ_NUM; i++)
            {
                switch (nKind)
                {
                    // Kind 0 evaluates the biquad at each table frequency.
                    case 0:
                        m_aryAmplitude[i] += dSign * GetAmplitude(coef, m_tblWave[i]);
                        break;
                    case 1:
                        // Kind 1 is the same at every frequency, 20·log10|a0|. For example, an a0
                        // of 0.5 adds about -6.02 dB everywhere.
                        m_aryAmplitude[i] += dSign * 20.0 * Math.Log10(Math.Abs(coef.a0));
                        break;
                    // Every other nKind value adds nothing.
                    default:
                        // ディレイは振幅を変えない
                        break;
                }
            }
        }

        /// <summary>
        /// H(z) = (a0 + a1 z^-1 + a2 z^-2) / (1 - b1 z^-1 - b2 z^-2) の振幅[dB]
        /// </summary>
        private static double GetAmplitude(COEF coef, WAVEPARA wave)
        {
            // Substituting z = e^{jω} turns z^-1 into cos ω minus j·sin ω. These lines are the
            // real and imaginary parts of the numerator and denominator, with the denominator's
            // minus signs applied.
            double dNumRe = coef.a0 + coef.a1 * wave.coswt + coef.a2 * wave.cos2wt;
            double dNumIm = -(coef.a1 * wave.sinwt + coef.a2 * wave.sin2wt);
            double dDenRe = 1.0 - coef.b1 * wave.coswt - coef.b2 * wave.cos2wt;
            double dDenIm = coef.b1 * wave.sinwt + coef.b2 * wave.sin2wt;

            // The squared-magnitude ratio under 10·log10 equals 20·log10 of the magnitude ratio.
            // For example, a0 = 1 with every other coefficient 0 gives 0 dB.
            return 10.0 * Math.Log10((dNumRe * dNumRe + dNumIm * dNumIm) / (dDenRe * dDenRe + dDenIm * dDenIm));
        }

        private static WAVEPARA[] CreateWaveTable()
        {
            WAVEPARA[] aryWave = new WAVEPARA[FREQ_NUM];
            for (int i = 0; i < FREQ_NUM; i++)
            {
                // Geometric spacing: i = 0 gives 20, i = 120 about 632.5 and i = 240 gives 20000.
                // Each step multiplies by 1000^(1/240), about 1/24 octave.
                double dFreq = CONSTVALUE.g_dFreqMin * Math.Pow(CONSTVALUE.g_dFreqMax / CONSTVALUE.g_dFreqMin, (double)i / (FREQ_NUM - 1));
                // Angular frequency in radians per sample at 48 kHz, so 12 kHz maps to π/2.
                double dOmega = 2.0 * Math.PI * dFreq / CONSTVALUE.FS;
                aryWave[i].dFreq = dFreq;
                aryWave[i].coswt = Math.Cos(dOmega);
                aryWave[i].cos2wt = Math.Cos(2.0 * dOmega);
                aryWave[i].sinwt = Math.Sin(dOmega);
                aryWave[i].sin2wt = Math.Sin(2.0 * dOmega);
            }
            return aryWave;
        }
    }
}
