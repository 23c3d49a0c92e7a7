/*
 * Computes a single gain-and-polarity coefficient set: the gain in dB is capped, the polarity is
 * folded to 0 or 1, and only a0 carries the result while a1, a2, b1 and b2 are zeroed. TrimCoef
 * repeats the same calculation, and both classes hand the set to the caller's delegate with tag 1.
 */
using System;

namespace MELDARIA.A5000.Data
{
    public class AttnCoef : EQCoef
    {
        public static readonly double g_nMaxChdivGain = 15.0;
        public static readonly double g_nMinChdivGain = -15.0;

        /// <summary>
        /// SP側モジュールCoefの計算
        /// </summary>
        /// <param name="dGain"> 設定値が入る。</param>
        /// <param name="dPolarity"></param>
        public virtual void Calc(double dGain, double dPolarity)
        {
            // Gains above 15 dB are capped here, while gains below -15 dB are handled by the
            // branch further down instead of being clamped.
            if (dGain > g_nMaxChdivGain)
            {
                dGain = g_nMaxChdivGain;
            }

            // Any nonzero polarity becomes 1, so Math.Pow(-1, dPolarity) is exactly +1 or -1, and
            // a fractional polarity such as 0.5 cannot produce NaN.
            if (dPolarity != 0)
            {
                dPolarity = 1;
            }

            // Below -15 dB the level is not held at -15 dB: -15 * 4 / 20 = -3, so a0 becomes
            // ±0.001. At exactly -15 dB the else branch gives ±10^(-0.75), about 0.178.
            if (dGain < g_nMinChdivGain)
            {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, g_nMinChdivGain * 4.0 / 20.0); 
            }
            else
            {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, dGain / 20.0);
            }

            m_coef.a1 = 0.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }

        public override void Apply(Action<COEF, int> dlgOperation)
        {
            // Tag 1 marks this set for the delegate; EQCoef passes 0 and DelayCoef passes 2.
            dlgOperation(m_coef, 1);
        }
    }

    public class TrimCoef : AttnCoef
    {
        public TrimCoef() : base()
        { }

        public override void Calc(double dGain, double dPolarity)
        {
            if (dGain > g_nMaxChdivGain)
            {
                dGain = g_nMaxChdivGain;
            }

            if (dPolarity != 0)
            {
                dPolarity = 1;
            }

            if (dGain < g_nMinChdivGain)
            {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, g_nMinChdivGain * 4.0 / 20.0);
            }
            else
            {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, dGain / 20.0);
            }

            m_coef.a1 = 0.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }

        public override void Apply(Action<COEF, int> dlgOperation)
        {
            dlgOperation(m_coef, 1);
        }
    }
}
