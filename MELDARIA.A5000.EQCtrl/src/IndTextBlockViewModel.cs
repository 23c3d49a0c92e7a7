/*
 * Holds one indicator label of a graph scale: a fixed numeric value, its display text, an
 * alignment taken from a GraphMinMaxMode, and a layout box set by Recalc. The value is shown
 * formatted unless OverrideText has been changed from the keyword it starts with, in which case
 * that text is shown as it is. Recalc sets the width and position together and then raises change
 * notifications for all three.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    // ----------------------------------
    // ビューモデル
    // ----------------------------------
    public class IndTextBlockViewModel : ViewModelBase
    {
        // ----------------------------------
        // 定数
        // ----------------------------------
        private double _dValue;
        private GraphMinMaxMode _GraphMinMaxMode;
        private readonly string _strKeyword = "OverrideText";

        // ----------------------------------
        // コンストラクタ
        // ----------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dValue">インジケータ値</param>
        public IndTextBlockViewModel(double dValue, GraphMinMaxMode nMode)
        {
            try
            {
                _dValue = dValue;
                _GraphMinMaxMode = nMode;
                // OverrideText starts as the keyword, which ValueText treats as no override; any
                // other string replaces the formatted value, though assigning it raises no change
                // notification.
                OverrideText = _strKeyword;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        // ----------------------------------
        // プロパティ
        // ----------------------------------
        public double Value
        {
            get
            {
                return _dValue;
            }
        }

        public string ValueText
        {
            get
            {
                if (OverrideText != _strKeyword)
                {
                    return OverrideText;
                }
                else
                {
                    //四捨五入した値を表示する。
                    if (Value < 1000.0)
                    {
                        // Values below 1000 are rounded to no decimals, e.g. 250.4 gives "250";
                        // 999.6 gives "1000" because the threshold is tested before rounding.
                        return string.Format("{0:F0}", Value);
                    }
                    else
                    {
                        // From 1000 up, the value is divided by 1000 and rounded, e.g. 12340 gives
                        // "12k" and 1000 gives "1k".
                        return string.Format("{0:F0}k", (Value / 1000.0));
                    }
                }
            }
        }

        public string OverrideText
        {
            get;set;
        }

        public double IndWidth
        {
            get;
            private set;
        }

        public double X
        {
            get;
            private set;
        }

        public double Y
        {
            get;
            private set;
        }

        public TextAlignment TextAlign
        {
            get
            {
                switch (_GraphMinMaxMode)
                {
                    case GraphMinMaxMode.Left:
                        return TextAlignment.Left;
                    case GraphMinMaxMode.Right:
                        return TextAlignment.Right;
                    default:
                        // Any mode other than Left and Right centers the text.
                        return TextAlignment.Center;
                }
            }
        }

        public void Recalc(double dWidth, double dTop, double dLeft)
        {
            IndWidth = dWidth;
            X = dLeft;
            Y = dTop;

            // All three values are set before any notification, so a handler for IndWidth already
            // sees the new X and Y.
            OnPropertyChanged("IndWidth");
            OnPropertyChanged("X");
            OnPropertyChanged("Y");
        }
    }


}
