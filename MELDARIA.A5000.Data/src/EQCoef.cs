/*
 * Turns an EQ parameter set into one biquad coefficient set held in m_coef. Calc picks a
 * per-filter routine from a table built in the constructor. The filter routines clamp the fields
 * they use inside eqParam, then derive the coefficients from the sample rate CONSTVALUE.FS. Apply
 * hands the stored set to a caller-supplied delegate, so Calc must run before Apply for the set to
 * reflect new parameters. AttnCoef, TrimCoef and DelayCoef reuse the same storage with their own
 * Calc and Apply.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
    /// <remarks>
    /// EQCoefはDSPCoefファイル用として利用可能にしている。
    /// </remarks>
    public class EQCoef
    {
        /// <summary>
        /// Holds the last computed set. In every filter routine, a0 to a2 are the numerator divided
        /// by the denominator's constant term, and b1 and b2 are the denominator's z^-1 and z^-2
        /// terms divided by that same constant and then negated.
        /// </summary>
        protected COEF m_coef;

        /// <summary>
        /// Maps each FILTERKIND to the routine that fills m_coef. The table is built per instance
        /// because each entry is bound to this object's m_coef.
        /// </summary>
        private Dictionary<FILTERKIND, Action<EQParam>> m_tblCalc;

        public EQCoef()
        {
            m_coef = new COEF();

            m_tblCalc = new Dictionary<FILTERKIND, Action<EQParam>>();
            // Eleven kinds are registered. Calling Calc with any other FILTERKIND throws
            // KeyNotFoundException from the dictionary indexer.
            m_tblCalc.Add(FILTERKIND.Thru, ThruCoef_Calc);
            m_tblCalc.Add(FILTERKIND.PEQ, PEQCoef_Calc);
            m_tblCalc.Add(FILTERKIND.LPF6, LPF6Coef_Calc);
            m_tblCalc.Add(FILTERKIND.LPF12, LPF12Coef_Calc);
            m_tblCalc.Add(FILTERKIND.HPF6, HPF6Coef_Calc);
            m_tblCalc.Add(FILTERKIND.HPF12, HPF12Coef_Calc);
            m_tblCalc.Add(FILTERKIND.APF, APFCoef_Calc);
            m_tblCalc.Add(FILTERKIND.LoAttBst, LoAttBstCoef_Calc);
            m_tblCalc.Add(FILTERKIND.HiAttBst, HiAttBstCoef_Calc);
            m_tblCalc.Add(FILTERKIND.Notch, NotchCoef_Calc);
            m_tblCalc.Add(FILTERKIND.HornEQ, HornEQCoef_Calc);
        }

        public virtual void Calc(EQParam eqParam)
        {
            // Filter mode 0 resets the set and returns before the table lookup, so fkFilter is not
            // read in that case.
            if (eqParam.nFilterMode == 0)
            {
                m_coef.Reset();
                return;
            }

            var nFilter = eqParam.fkFilter;

            if (m_tblCalc[nFilter] != null)
                m_tblCalc[nFilter](eqParam);
        }

        /// <summary>
        /// COEF Zero check
        /// </summary>
        /// <returns>True:ThruCoef</returns>
        public bool IsThrough()
        {
            // The comparison uses exact double equality, so only a0 = 1 with all other terms 0
            // counts. A PEQ at 0 dB is flat but keeps nonzero a1, a2, b1 and b2, so it returns
            // false.
            if ((m_coef.a0 == 1.0)
                && (m_coef.a1 == 0.0)
                && (m_coef.a2 == 0.0)
                && (m_coef.b1 == 0.0)
                && (m_coef.b2 == 0.0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// [EQparameterで演算してCOEFに代入したdata]をActionで送信する。
        /// </summary>
        public virtual void Apply(Action<COEF, int> dlgOperation)
        {
            // Tag 0 identifies a set from this class; AttnCoef and TrimCoef pass 1 and DelayCoef
            // passes 2.
            dlgOperation(m_coef, 0);
        }

        void ThruCoef_Calc(EQParam eqParam)
        {
            m_coef.Reset();
        }

        void PEQCoef_Calc(EQParam eqParam)
        {
            // Frequency, gain (±15 dB) and Q (0.01 to 70) are clamped in eqParam before the
            // tangent terms are formed.
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dGain < -15.0)
            {
                eqParam.dGain = -15.0;
            }
            else if (eqParam.dGain > 15.0)
            {
                eqParam.dGain = 15.0;
            }

            if (eqParam.dQValue < 0.01)
            {
                eqParam.dQValue = 0.01;
            }
            else if (eqParam.dQValue > 70.000000)
            {
                eqParam.dQValue = 70.000000;
            }

            double K, v, vv;
            double dTheta = (Math.PI * eqParam.dFreq) / CONSTVALUE.FS;
            // K is the linear factor for the magnitude of the gain. The sign of the gain is
            // handled only by which branch runs below.
            K = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);       // Kゲイン
            v = Math.Tan(dTheta);                                   // tanΘ
            double t1 = v / eqParam.dQValue;						// (tanΘ)/Q
            double t2 = v * v;										// (tanΘ)^2
            vv = (K * v) / eqParam.dQValue;							// K(tanΘ)/Q

            // A cut swaps t1 and vv between the numerator and the denominator, so -g dB is the
            // exact inverse of +g dB. At 0 dB, K = 1 and vv = t1, so the numerator equals the
            // denominator: a0 = 1, b1 = -a1 and b2 = -a2.
            if (eqParam.dGain < 0.0)
            {
                double d = 1 + vv + t2;
                m_coef.a0 = (1 + t1 + t2) / d;
                m_coef.a1 = 2 * (t2 - 1) / d;
                m_coef.a2 = (1 - t1 + t2) / d;
                m_coef.b1 = 2 * (1 - t2) / d;
                m_coef.b2 = -(1 - vv + t2) / d;
            }
            else
            {
                double d = 1 + t1 + t2;
                m_coef.a0 = (1 + vv + t2) / d;
                m_coef.a1 = 2 * (t2 - 1) / d;
                m_coef.a2 = (1 - vv + t2) / d;
                m_coef.b1 = 2 * (1 - t2) / d;
                m_coef.b2 = -(1 - t1 + t2) / d;
            }
        }

        /// <summary>
        /// First-order low-pass filter. Because a1 equals a0, the numerator a0(1 + z^-1) is zero at
        /// the Nyquist frequency. With Tan = 1 the result is a0 = a1 = 0.5 and b1 = 0.
        /// </summary>
        void LPF6Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            double Theta = (double)(Math.PI * eqParam.dFreq / CONSTVALUE.FS);
            // dAlpha multiplies the tangent and is not clamped. A dAlpha of 0 makes Tan 0, which
            // makes every feed-forward term 0.
            double Tan = Math.Tan(Theta) * eqParam.dAlpha;

            m_coef.a0 = m_coef.a1 = Tan / (1 + Tan);
            m_coef.a2 = 0.0;
            m_coef.b1 = (1 - Tan) / (1 + Tan);
            m_coef.b2 = 0.0;
        }

        void LPF12Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            // Q is held between 0.5 and 2.562915; HPF12 uses the same limits.
            if (eqParam.dQValue < 0.5)
            {
                eqParam.dQValue = 0.5;
            }
            else if (eqParam.dQValue > 2.562915)
            {
                eqParam.dQValue = 2.562915;
            }

            double TanRes;
            double Value;
            Value = (double)(Math.PI * eqParam.dFreq / CONSTVALUE.FS);
            TanRes = Math.Tan(Value) * eqParam.dAlpha;
            double tan2 = TanRes / eqParam.dQValue;
            double tansq = TanRes * TanRes;

            Value = 1 + tan2 + tansq;

            // a0 and a2 are equal and a1 is twice a0, so a1 must be assigned after a0. The
            // numerator a0(1 + z^-1)^2 has a double zero at the Nyquist frequency.
            m_coef.a0 = m_coef.a2 = tansq / Value;
            m_coef.a1 = 2 * m_coef.a0;
            m_coef.b1 = 2 * (1 - tansq) / Value;
            m_coef.b2 = -(1 - tan2 + tansq) / Value;
        }

        void HPF6Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            double Theta = (double)(Math.PI * eqParam.dFreq / CONSTVALUE.FS);
            // Here dAlpha divides the tangent, the reverse of LPF6.
            double Tan = Math.Tan(Theta) / eqParam.dAlpha;
            m_coef.a0 = 1 / (1 + Tan);
            // Setting a1 = -a0 puts a zero at DC, so a constant input decays to 0.
            m_coef.a1 = -m_coef.a0;
            m_coef.a2 = 0.0;
            m_coef.b1 = (1 - Tan) / (1 + Tan);
            m_coef.b2 = 0.0;
        }

        void HPF12Coef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue < 0.5)
            {
                eqParam.dQValue = 0.5;
            }
            else if (eqParam.dQValue > 2.562915)
            {
                eqParam.dQValue = 2.562915;
            }

            double TanRes;
            double Value;
            Value = (double)(Math.PI * eqParam.dFreq / CONSTVALUE.FS);
            TanRes = Math.Tan(Value) / eqParam.dAlpha;
            double tan2 = TanRes / eqParam.dQValue;
            double tansq = TanRes * TanRes;
            Value = 1 + tan2 + tansq;

            // The numerator is a0(1 - z^-1)^2, so a1 = -2a0 gives a double zero at DC. As in HPF6,
            // dAlpha divides the tangent.
            m_coef.a0 = m_coef.a2 = 1 / Value;
            m_coef.a1 = -2 * m_coef.a0;
            m_coef.b1 = 2 * (1 - tansq) / Value;
            m_coef.b2 = -(1 - tan2 + tansq) / Value;
        }

        void APFCoef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue < 0.266666667)
            {
                eqParam.dQValue = 0.266666667;
            }
            else if (eqParam.dQValue > 69.24876028)
            {
                eqParam.dQValue = 69.24876028;
            }

            double A;
            double Value;
            // Unlike the tangent-based routines, this one uses A = 2*sin(pi*f/FS) with Alpha =
            // 1/(2Q).
            Value = (double)(Math.PI * eqParam.dFreq / CONSTVALUE.FS);
            double Alpha = 1 / (2 * eqParam.dQValue);
            A = 2 * Math.Sin(Value);
            double AlphaA = Alpha * A;

            Value = 1 + AlphaA;

            // The numerator is the denominator in reverse order (a0 = -b2, a1 = -b1, a2 = 1),
            // which keeps the magnitude flat at every frequency while shifting the phase.
            m_coef.a0 = (1 - AlphaA) / Value;
            m_coef.a1 = (A * A - 2) / Value;
            // The numerator's z^-2 term is 1 + AlphaA, which divided by Value = 1 + AlphaA is
            // exactly 1.
            m_coef.a2 = 1;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1 - AlphaA) / Value;
        }

        void HiAttBstCoef_Calc(EQParam eqParam)
        {
            // The lower frequency bound here is 6000 rather than g_dFreqMin. The gain is held to
            // ±15 dB.
            if (eqParam.dFreq < 6000.000000)
            {
                eqParam.dFreq = 6000.000000;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dGain < -15.0)
            {
                eqParam.dGain = -15.0;
            }
            else if (eqParam.dGain > 15.0)
            {
                eqParam.dGain = 15.0;
            }

            double K, v, t, tt;
            double dTheta = (Math.PI * eqParam.dFreq) / CONSTVALUE.FS;
            K = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);       // Kゲイン
            v = Math.Tan(dTheta);                                   // tanΘ
            t = Math.Sqrt(K);                                       // Kゲインのルート
            tt = v * v;										        // (tanΘ)^2

            // A gain of exactly 0 takes the boost branch, where t = K = 1 makes the numerator
            // equal the denominator. The cut branch is the boost formula with numerator and
            // denominator swapped.
            if (eqParam.dGain >= 0.0)
            {
                double d = (1 + v) * (1 + v);
                m_coef.a0 = (t + v) * (t + v) / d;
                m_coef.a1 = 2 * (tt - K) / d;
                m_coef.a2 = (t - v) * (t - v) / d;
                m_coef.b1 = 2 * (1 - tt) / d;
                m_coef.b2 = -(1 - v) * (1 - v) / d;
            }
            else
            {
                double d = (t + v) * (t + v);
                m_coef.a0 = (1 + v) * (1 + v) / d;
                m_coef.a1 = 2 * (tt - 1) / d;
                m_coef.a2 = (1 - v) * (1 - v) / d;
                m_coef.b1 = 2 * (K - tt) / d;
                m_coef.b2 = -(t - v) * (t - v) / d;
            }
        }

        void LoAttBstCoef_Calc(EQParam eqParam)
        {
            // The frequency is capped at 500 here rather than at g_dFreqMax.
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > 500.000000)
            {
                eqParam.dFreq = 500.000000;
            }

            if (eqParam.dGain < -15.0)
            {
                eqParam.dGain = -15.0;
            }
            else if (eqParam.dGain > 15.0)
            {
                eqParam.dGain = 15.0;
            }

            double K, v, t, tt;
            double dTheta = (Math.PI * eqParam.dFreq) / CONSTVALUE.FS;
            K = Math.Pow(10, Math.Abs(eqParam.dGain) / 20.0);       // Kゲイン
            v = Math.Tan(dTheta);                                   // tanΘ
            t = Math.Sqrt(K);                                       // Kゲインのルート
            // Here tt is sqrt(K)*tan, not tan squared as in HiAttBst; tt2 holds the square.
            tt = t * v;
            double tt2 = v * v;										// (tanΘ)^2

            // As in HiAttBst, a cut is the boost with numerator and denominator swapped. At 0 dB,
            // tt equals v, so both polynomials are identical.
            if (eqParam.dGain >= 0.0)
            {
                double d = (1 + v) * (1 + v);
                m_coef.a0 = (1 + tt) * (1 + tt) / d;
                m_coef.a1 = 2 * (K * tt2 - 1) / d;
                m_coef.a2 = (1 - tt) * (1 - tt) / d;
                m_coef.b1 = 2 * (1 - tt2) / d;
                m_coef.b2 = -(1 - v) * (1 - v) / d;
            }
            else
            {
                double d = (1 + tt) * (1 + tt);
                m_coef.a0 = (1 + v) * (1 + v) / d;
                m_coef.a1 = 2 * (tt2 - 1) / d;
                m_coef.a2 = (1 - v) * (1 - v) / d;
                m_coef.b1 = 2 * (1 - K * tt2) / d;
                m_coef.b2 = -(1 - tt) * (1 - tt) / d;
            }
        }

        void NotchCoef_Calc(EQParam eqParam)
        {
            if (eqParam.dFreq < CONSTVALUE.g_dFreqMin)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            }
            else if (eqParam.dFreq > CONSTVALUE.g_dFreqMax)
            {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            // Q is held between 8.651358596 and 69.24876028, a higher lower bound than the
            // all-pass routine's.
            if (eqParam.dQValue < 8.651358596)
            {
                eqParam.dQValue = 8.651358596;
            }
            else if (eqParam.dQValue > 69.24876028)
            {
                eqParam.dQValue = 69.24876028;
            }

            double A;
            double Value;
            Value = (double)(3.14159265 * eqParam.dFreq / CONSTVALUE.FS);
            double Alpha = 1 / (2 * eqParam.dQValue);
            A = 2 * Math.Sin(Value);
            double AlphaA = Alpha * A;

            Value = 1 + AlphaA;

            // Setting a0 = a2 with the same a1 as the denominator gives the numerator 1 -
            // 2cos(2*Value)z^-1 + z^-2, whose zeros lie on the unit circle at dFreq. The
            // denominator matches the all-pass routine's.
            m_coef.a0 = m_coef.a2 = 1 / Value;
            m_coef.a1 = (A * A - 2) / Value;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1 - AlphaA) / Value;
        }

        /// <summary>
        /// Holds one frequency per half-dB step of gain, from 0.5 dB at index 0 to 18 dB at index
        /// 35. HornEQCoef_Calc overwrites eqParam.dFreq with the selected entry.
        /// </summary>
        private static readonly double[] g_tbHEQFreq = new double[36] {
                                                        21989.000000, 21248.000000,
                                                        20736.000000, 20345.000000, 20034.000000,
                                                        19779.000000, 19566.000000, 19387.000000,
                                                        19234.000000, 19103.000000, 18989.000000,
                                                        18891.000000, 18806.000000, 18731.000000,
                                                        18666.000000, 18608.000000, 18558.000000,
                                                        18514.000000, 18474.000000, 18440.000000,
                                                        18409.000000, 18382.000000, 18358.000000,
                                                        18337.000000, 18318.000000, 18301.000000,
                                                        18287.000000, 18273.000000, 18262.000000,
                                                        18251.000000, 18242.000000, 18234.000000,
                                                        18226.000000, 18220.000000, 18214.000000,
                                                        18209.000000
                                                    };

        void HornEQCoef_Calc(EQParam eqParam)
        {
            // The gain is held to 0..18 dB, so the rounded step count below is at most 36 and the
            // index at most 35, the last entry.
            if (eqParam.dGain < 0.0)
            {
                eqParam.dGain = 0.0;
            }
            else if (eqParam.dGain > 18)
            {
                eqParam.dGain = 18;
            }

            // A gain that rounds to zero half-dB steps gives a pass-through set. This also avoids an index of -1 in the lookup.
            if (Convert.ToInt32(eqParam.dGain * 2) <= 0)
            {
                m_coef.Reset();
                return;
            }

            double K, v;
            double dTheta;

            // Convert.ToInt32 rounds half to even. For example, 3.2 dB gives 6.4 → 6 → index 5 →
            // 19779, and 0.75 dB gives 1.5 → 2 → index 1.
            eqParam.dFreq = g_tbHEQFreq[Convert.ToInt32(eqParam.dGain * 2) - 1];
            // This routine uses 2*pi*f/FS, twice the angle of the other routines, and builds a
            // first-order section, so a2 and b2 are zero. K is the gain plus 1.6 dB as a linear
            // factor.
            dTheta = (Math.PI * 2 * eqParam.dFreq) / CONSTVALUE.FS;
            v = (Math.Sin(dTheta) - 1) / Math.Cos(dTheta);
            K = Math.Pow(10, (eqParam.dGain + 1.6) / 20.0);

            m_coef.a0 = (1 + v + (1 - v) * K) / 2;
            m_coef.a1 = (1 + v - (1 - v) * K) / 2;
            m_coef.a2 = 0.0;
            m_coef.b1 = -v;
            m_coef.b2 = 0.0;
        }
    }
}
