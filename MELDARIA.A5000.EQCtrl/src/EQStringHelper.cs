/*
 * Static helpers that turn the filter number, filter type, frequency, gain, Q and on/off state of
 * an EQ point into display strings. The overloads that take an EQPointDataObj return an empty
 * string for null, and a blank resource string when the filter kind has no selectable value for
 * that field; otherwise they pass the raw number to the numeric overloads. Frequency text changes
 * precision and adds a "k" suffix by range, and gain uses one decimal. Q comes either from octave
 * bandwidth tables or as a three-decimal Q value, chosen by the QDispMode in EQSettings.
 */
using System;

using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// 文字列的に編集された値を取得するクラスのHelper
    /// </summary>
    public static class EQStringHelper
    {
        //*****************************************
        //  Method
        //*****************************************
        #region FilterNo
        /// <summary>
        /// FilterNoを元にFilterNoTextを取得する
        /// </summary>
        /// <param name="objData">EQPointDataObj</param>
        /// <returns>FilterNo文字列</returns>
        public static string GetFilterNoText(EQPointDataObj objData)
        {
            if (objData != null)
            {
                // Order is zero-based, so Order 0 is shown as "1".
                return ((objData.Order + 1).ToString());
            }
            
            return (String.Empty);
        }
        #endregion

        #region FilterKind
        /// <summary>
        /// FilterKindを元にFilterKindTextを取得する
        /// </summary>
        /// <param name="objData">EQPointDataObj</param>
        /// <returns>FilterKind文字列</returns>
        public static string GetFilterKindText(EQPointDataObj objData)
        {
            if (objData != null)
            {
                // The filter type is used directly as the key into tbTypeName, so it must be a
                // valid entry there.
                return (EQConst.tbTypeName[objData.FilterType]);
            }

            return (String.Empty);
        }
        #endregion

        #region Freq
        /// <summary>
        /// Freqを元にFreqTextを取得(単位付き)
        /// </summary>
        /// <param name="objData">EQポイント情報</param>
        /// <param name="bWithUnit">単位を付けるか</param>
        /// <returns>Freq文字列</returns>
        public static string GetFreqText(EQPointDataObj objData, bool bWithUnit)
        {
            if (objData != null)
            {
                string strTemp;
                if (EQDataConst.IsSelectableFreq(objData.FilterKind))
                {
                    //文字列取得
                    strTemp = GetFreqText(objData.Freq);
                    if (bWithUnit)      //単位も付加する
                    {
                        // This overload adds " (Hz)" in parentheses, unlike the " Hz" added by
                        // GetFreqText(double, bool).
                        strTemp += " (Hz)";
                    }
                }
                else
                {
                    // Filter kinds without a selectable frequency show IDS_BLANK, not an empty
                    // string.
                    strTemp = Properties.Resources.IDS_BLANK;
                }

                return (strTemp);
            }

            return (String.Empty);
        }

        /// <summary>
        /// Freqを元にFreqText取得
        /// </summary>
        /// <param name="dFreq">Freq値</param>
        /// <param name="bWithUnit">Unitを付加するか</param>
        /// <returns>Freq表示文字列</returns>
        public static string GetFreqText(double dFreq, bool bWithUnit)
        {
            //FC値Round
            dFreq = EQFunc.RoundFreq(dFreq, EQFunc.FREQRESOLUTION.LOW);

            string strTemp;
            // The ranges are tested on the rounded value; for example, 63.4 formats as "63.4", 250
            // as "250", 2500 as "2.50k" and 12500 as "12.5k".
            if (dFreq < 100)
            {
                //小数点第1位まで表示
                strTemp = String.Format("{0:F1}", dFreq);
            }
            else if (dFreq < 1000)
            {
                //小数点第0位まで表示
                strTemp = String.Format("{0:F0}", dFreq);
            }
            else if (dFreq < 10000)
            {
                //kHz表示、小数点第2位まで表示
                strTemp = String.Format("{0:F2}k", dFreq/1000);
            }
            else
            {
                //kHz表示、小数点１位まで表示
                strTemp = String.Format("{0:F1}k", dFreq/1000);
            }

            if (bWithUnit)      //unitを付加する
            {
                strTemp = strTemp + " Hz";
            }

            return (strTemp);
        }

        /// <summary>
        /// Freqを元にFreqText取得
        /// </summary>
        /// <param name="dFreq">Freq値</param>
        /// <returns>Freq表示文字列</returns>
        public static string GetFreqText(double dFreq)
        {
            // Same as the two-argument overload with no unit.
            return (GetFreqText(dFreq, false));
        }
        #endregion

        #region GetFreqTextWithoutKilo
        /// <summary>
        /// Freqを元にFreqText取得(Kiloを付加しない)
        /// </summary>
        /// <param name="dFreq">Freq値</param>
        /// <param name="bWithUnit">Unitを付加するか</param>
        /// <returns>Freq表示文字列</returns>
        public static string GetFreqTextWithoutKilo(double dFreq, bool bWithUnit)
        {
            // Unlike GetFreqText, this overload formats the value as passed, without rounding
            // through EQFunc.RoundFreq first.
            string strTemp;
            if (dFreq < 100)
            {
                //小数点第1位まで表示
                strTemp = String.Format("{0:F1}", dFreq);
            }
            else if (dFreq < 1000)
            {
                //小数点第0位まで表示
                strTemp = String.Format("{0:F0}", dFreq);
            }
            else
            {
                //小数点第0位まで表示
                strTemp = String.Format("{0:F0}", dFreq/1000);
            }

            if (bWithUnit)      //unitを付加する
            {
                strTemp = strTemp + " Hz";
            }

            return (strTemp);
        }

        /// <summary>
        /// Freqを元にFreqText取得(Kiloを付加しない)
        /// </summary>
        /// <param name="dFreq">Freq値</param>
        /// <returns>Freq表示文字列</returns>
        public static string GetFreqTextWithoutKilo(double dFreq)
        {
            return (GetFreqTextWithoutKilo(dFreq, false));
        }
        #endregion
        #region Gain
        /// <summary>
        /// Gainを元にGainTextを取得(単位付き)
        /// </summary>
        /// <param name="objData">EQポイント情報</param>
        /// <param name="bWithUnit">単位を付けるか</param>
        /// <returns>Gain文字列</returns>
        public static string GetGainText(EQPointDataObj objData, bool bWithUnit)
        {
            if (objData != null)
            {
                string strTemp;
                if (EQDataConst.IsSelectableGain(objData.FilterKind))
                {
                    strTemp = GetGainText(objData.Gain, false);
                    if (bWithUnit)      //単位も付加する
                    {
                        // The data-object overload adds " (dB)" in parentheses, unlike the " dB"
                        // of the numeric overload.
                        strTemp += " (dB)";
                    }
                }
                else
                {
                    strTemp = Properties.Resources.IDS_BLANK;
                }

                return (strTemp);
            }

            return (String.Empty);
        }

        /// <summary>
        /// Gainを元にGainText取得
        /// </summary>
        /// <param name="dGain">Gain値</param>
        /// <param name="bWithUnit">Unitを付加するか</param>
        /// <returns>Gain表示文字列</returns>
        public static string GetGainText(double dGain, bool bWithUnit)
        {
            string strTemp;

            // Always one decimal, for example 6 becomes "6.0" and -3.5 stays "-3.5"; positive
            // gains get no plus sign.
            strTemp = String.Format("{0:F1}", dGain);

            if (bWithUnit)      //unitを付加する
            {
                strTemp = strTemp + " dB";
            }
            return (strTemp);
        }
        #endregion

        #region Q
        /// <summary>
        /// 数値、指数を元にQTextを取得
        /// </summary>
        /// <param name="objData">EQDataObj</param>
        /// <returns>Q文字列</returns>
        public static string GetQText(EQPointDataObj objData)
        {
            if (objData != null)
            {
                string strTemp;
                // Read on every call, so the text follows the current display setting.
                QDispMode mode = EQSettings.GetInstance().QDispMode;

                // Qを使用する種別で、オクターブ表記有効 → 最少対応幅、最小対応幅値のどちらかで表示する
                if ((EQDataConst.IsSelectableQ(objData.FilterKind))
                && (mode != QDispMode.QValueDecimal) 
                && (EQDataConst.IsEnableOctaveDisp(objData.FilterKind)))
                {
                    // Octave display needs all three: a selectable Q, a mode other than
                    // QValueDecimal, and octave display enabled for the kind; QIndex must then be
                    // a valid index into both bandwidth tables.
                    int nQIndex = objData.QIndex;
                    if (mode == QDispMode.OctBandFraction)
                    {
                        strTemp = EQConst.tbFineBandWidth[nQIndex];
                    }
                    else    // QDispMode.OctBandDecimal 
                    {
                        strTemp = EQConst.tbFineBandWidthValue[nQIndex];
                    }
                }
                // 線形表示
                else if (EQDataConst.IsSelectableQ(objData.FilterKind))
                {
                    // Used for kinds with a selectable Q when octave display is off or not
                    // supported; for example a QValue of 1.41421 shows as "1.414".
                    strTemp = String.Format("{0:F3}", objData.QValue);
                }
                else
                {
                    strTemp = Properties.Resources.IDS_BLANK;
                }

                return (strTemp);
            }

            return (String.Empty);
        }

        /// <summary>
        /// FilterKind、Q指数を元にQText取得
        /// </summary>
        /// <param name="nFilterKind">FilterKind</param>
        /// <param name="nQIndex">Q指数</param>
        /// <returns>Q文字列</returns>
        public static string GetQText(FILTERKIND nFilterKind, int nQIndex)
        {
                // Makes the same three-way choice as the data-object overload but takes the kind
                // and index directly, so it has no null case.
                string strTemp;
                QDispMode mode = EQSettings.GetInstance().QDispMode;

                // Qを使用する種別で、オクターブ表記有効 → 最少対応幅、最小対応幅値のどちらかで表示する
                if ((EQDataConst.IsSelectableQ(nFilterKind))
                && (mode != QDispMode.QValueDecimal) 
                && (EQDataConst.IsEnableOctaveDisp(nFilterKind)))
                {
                    if (mode == QDispMode.OctBandFraction)
                    {
                        strTemp = EQConst.tbFineBandWidth[nQIndex];
                    }
                    else    // QDispMode.OctBandDecimal 
                    {
                        strTemp = EQConst.tbFineBandWidthValue[nQIndex];
                    }
                }
                // 線形表示
                else if (EQDataConst.IsSelectableQ(nFilterKind))
                {
                    // The Q value is derived here from the kind and index instead of being read
                    // from a data object.
                    double dValue = EQDataConst.GetQValue(nFilterKind, nQIndex);

                    strTemp = String.Format("{0:F3}", dValue);
                }
                else
                {
                    strTemp = Properties.Resources.IDS_BLANK;
                }

                return (strTemp);
        }
        #endregion

        /// <summary>
        /// IsFilterOnを元にIsFilterOnTextを取得
        /// </summary>
        /// <param name="objData">EQPointDataObj</param>
        /// <returns>OnOff文字列</returns>
        public static string GetFilterOnOffText(EQPointDataObj objData)
        {
            if (objData != null)
            {
                string strTemp;
                if (objData.FilterKind != FILTERKIND.Thru)
                {
                    strTemp = objData.IsFilterOn ? Properties.Resources.IDS_ON : Properties.Resources.IDS_OFF;
                }
                else
                {
                    // Thru uses IDS_BLANK_LINE, a different resource from the IDS_BLANK used by
                    // the other helpers.
                    strTemp = Properties.Resources.IDS_BLANK_LINE;
                }

                return (strTemp);
            }

            // A null data object gives an empty string.
            return (String.Empty);
        }
    }
}
