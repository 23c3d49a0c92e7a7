/*
 * Maps display attributes to WPF brushes: on/off flags, LED states, channel, order and group
 * numbers, channel and fader kinds, and filter kinds. The static constructor fills every table
 * once, mostly by looking up named resources on the application's main window. After that, the
 * static getters only read those tables. The constructor runs on the first use of any static
 * member, so the main window and its resources must exist before any getter is called. Filter
 * brushes are the exception: they are looked up again on each call instead of being cached.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// チャンネルなどの色属性（各BrushをStaticなDictionaryで保持）
    /// これらは変更されはしないので、別々に保持する
    /// </summary>
    public class ColorAttribute
    {
        /// <summary>
        /// Two-entry table keyed by the flag. Both keys are filled in the static constructor, so
        /// the getter can index it without a check.
        /// </summary>
        private static Dictionary<bool, Brush> _tblOnOffBrush = new Dictionary<bool, Brush>();
        private static Dictionary<LEDState, Brush> _tblLEDStateBrush = new Dictionary<LEDState, Brush>();
        /// <summary>
        /// Eight channel colours with keys 0 to 7. Any other channel number falls back to
        /// Transparent in the getter.
        /// </summary>
        private static Dictionary<int, Brush> _tblChannelBrush = new Dictionary<int, Brush>();
        /// <summary>
        /// Twelve order colours with keys 0 to 11. GetOrderColorAttribute wraps the order number by
        /// this table's count, so the count is the cycle length.
        /// </summary>
        private static Dictionary<int, Brush> _tblOrderBrush = new Dictionary<int, Brush>();
        /// <summary>
        /// Group colours with keys 0 to 10. Key 0 is plain black and keys 1 to 10 are solid colour
        /// resources.
        /// </summary>
        private static Dictionary<int, Brush> _tblGroupBrush = new Dictionary<int, Brush>();
        private static Dictionary<bool, Brush> _tblContactInOutBrush = new Dictionary<bool, Brush>();
        private static Dictionary<bool, Brush> _tblStatusOnOffBrush = new Dictionary<bool, Brush>();
        private static Dictionary<ChKind, Brush> _tblChKindBrush = new Dictionary<ChKind, Brush>();
        private static Dictionary<FaderKind, Brush> _tblFaderKindBrush = new Dictionary<FaderKind, Brush>();
        private static Brush _BoxNormalBrush = null;
        private static Brush _OperationModuleBrush = null;
        private static Brush _FlowModuleActiveBrush = null;

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private ColorAttribute()
        {
        }

        /// <summary>
        /// Runs once, before the first static member is used. FindResource throws if a resource is
        /// missing, and a failed static constructor makes every later use of the type throw. A
        /// resource that is not a Brush becomes null through the as cast and is later returned as
        /// null.
        /// </summary>
        static ColorAttribute()
        {
            System.Windows.Window mainwindow = Application.Current.MainWindow;

            _tblOnOffBrush[true] = mainwindow.FindResource("Free_Orange") as Brush;
            _tblOnOffBrush[false] = mainwindow.FindResource("Free_Blue") as Brush;

            // OFF uses the built-in black brush instead of a window resource.
            _tblLEDStateBrush[LEDState.OFF] = Brushes.Black;
            _tblLEDStateBrush[LEDState.EnableON] = mainwindow.FindResource("Free_Orange") as Brush;
            _tblLEDStateBrush[LEDState.DisableON] = mainwindow.FindResource("Free_Gray") as Brush;

            #region チャンネルの順序枠色

            // The indices must stay contiguous from 0, because GetOrderColorAttribute takes the
            // remainder by the table count and then looks the result up as a key.
            _tblOrderBrush[0] = mainwindow.FindResource("RedGradient") as Brush;
            _tblOrderBrush[1] = mainwindow.FindResource("OrangeGradient") as Brush;
            _tblOrderBrush[2] = mainwindow.FindResource("GoldGradient") as Brush;
            _tblOrderBrush[3] = mainwindow.FindResource("YellowGradient") as Brush;

            _tblOrderBrush[4] = mainwindow.FindResource("YellowGreenGradient") as Brush;
            _tblOrderBrush[5] = mainwindow.FindResource("GreenGradient") as Brush;
            _tblOrderBrush[6] = mainwindow.FindResource("DeepGreenGradient") as Brush;
            _tblOrderBrush[7] = mainwindow.FindResource("SkyBlueGradient") as Brush;

            _tblOrderBrush[8] = mainwindow.FindResource("BlueGradient") as Brush;
            _tblOrderBrush[9] = mainwindow.FindResource("DeepBlueGradient") as Brush;
            _tblOrderBrush[10] = mainwindow.FindResource("PurpleGradient") as Brush;
            _tblOrderBrush[11] = mainwindow.FindResource("GrayGradient") as Brush;

            #endregion

            #region チャンネルの透明な色

            // Uses the same gradient resources as the order table, but without the yellow, green
            // and blue gradients, which leaves eight entries.
            _tblChannelBrush[0] = mainwindow.FindResource("RedGradient") as Brush;
            _tblChannelBrush[1] = mainwindow.FindResource("OrangeGradient") as Brush;
            _tblChannelBrush[2] = mainwindow.FindResource("GoldGradient") as Brush;
            _tblChannelBrush[3] = mainwindow.FindResource("YellowGreenGradient") as Brush;

            _tblChannelBrush[4] = mainwindow.FindResource("DeepGreenGradient") as Brush;
            _tblChannelBrush[5] = mainwindow.FindResource("SkyBlueGradient") as Brush;
            _tblChannelBrush[6] = mainwindow.FindResource("DeepBlueGradient") as Brush;
            _tblChannelBrush[7] = mainwindow.FindResource("PurpleGradient") as Brush;

            #endregion

            #region アウトプットチャンネルのグルーピング色

            // Group 0 is black, which sets it apart from the coloured groups 1 to 10.
            _tblGroupBrush[0] = Brushes.Black;
            _tblGroupBrush[1] = mainwindow.FindResource("RedSolidBrush") as Brush;
            _tblGroupBrush[2] = mainwindow.FindResource("OrangeSolidBrush") as Brush;
            _tblGroupBrush[3] = mainwindow.FindResource("GoldSolidBrush") as Brush;
            _tblGroupBrush[4] = mainwindow.FindResource("YellowGreenSolidBrush") as Brush;
            _tblGroupBrush[5] = mainwindow.FindResource("DeepGreenSolidBrush") as Brush;
            _tblGroupBrush[6] = mainwindow.FindResource("SkyBlueSolidBrush") as Brush;
            _tblGroupBrush[7] = mainwindow.FindResource("BlueSolidBrush") as Brush;
            _tblGroupBrush[8] = mainwindow.FindResource("DeepBlueSolidBrush") as Brush;
            _tblGroupBrush[9] = mainwindow.FindResource("PurpleSolidBrush") as Brush;
            _tblGroupBrush[10] = mainwindow.FindResource("GraySolidBrush") as Brush;
            #endregion

            _tblContactInOutBrush[false] = mainwindow.FindResource("2012C_SEL/MONI_BlueBrush") as Brush;
            _tblContactInOutBrush[true] = mainwindow.FindResource("2012C_ON_RedBrush") as Brush;

            _tblStatusOnOffBrush[false] = mainwindow.FindResource("Brush_StatusOff") as Brush;
            _tblStatusOnOffBrush[true] = mainwindow.FindResource("Brush_StatusOn") as Brush;

            // None maps to Transparent, so a channel without a kind gets no visible fill.
            _tblChKindBrush[ChKind.None] = Brushes.Transparent;
            _tblChKindBrush[ChKind.Input] = mainwindow.FindResource("MonoInputChBrush") as Brush;
            _tblChKindBrush[ChKind.Output] = mainwindow.FindResource("MonoOutputChBrush") as Brush;

            _tblFaderKindBrush[FaderKind.IN_VR] = mainwindow.FindResource("Free_Blue") as Brush;
            _tblFaderKindBrush[FaderKind.MASTER_VR] = mainwindow.FindResource("Free_Orange") as Brush;
            _tblFaderKindBrush[FaderKind.RM_VR] = mainwindow.FindResource("Free_Yellow") as Brush;

            _BoxNormalBrush = mainwindow.FindResource("Free_Black") as Brush;
            _OperationModuleBrush = mainwindow.FindResource("FaderPanel_Brush") as Brush;
            // Built in code rather than taken from resources: a gray with alpha 68 out of 255, so
            // it is mostly see-through.
            _FlowModuleActiveBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(68, 154, 154, 154));
        }

        #region 属性値による色の取得

        public static Brush GetOnOffColorAttribute(bool bOn)
        {
            // Indexes directly with no key check. Both bool keys exist, so every input finds an
            // entry.
            return _tblOnOffBrush[bOn];
        }

        public static Brush GetLEDStateColorAttribute(LEDState nState)
        {
            // Any value other than the three filled states returns Transparent instead of
            // throwing.
            if (ColorAttribute._tblLEDStateBrush.ContainsKey(nState) == true)
            {
                return ColorAttribute._tblLEDStateBrush[nState];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        public static Brush GetChannelColorAttribute(int nChannel)
        {
            // Only keys 0 to 7 are filled; for example, channel 8 returns Transparent.
            if (_tblChannelBrush.ContainsKey(nChannel) == true)
            {
                return _tblChannelBrush[nChannel];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        public static Brush GetOrderColorAttribute(int nOrder)
        {
            // Wraps the order onto the 12 entries, so order 13 becomes 1 and gets the orange
            // gradient. A negative order keeps its sign under %, so -1 stays -1, finds no key and
            // returns Transparent.
            nOrder %= _tblOrderBrush.Count;
            if (_tblOrderBrush.ContainsKey(nOrder) == true)
            {
                return _tblOrderBrush[nOrder];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        public static Brush GetGroupColorAttribute(int nGroupingNo)
        {
            // Keys 0 to 10 only; for example, group 11 returns Transparent.
            if (_tblGroupBrush.ContainsKey(nGroupingNo) == true)
            {
                return _tblGroupBrush[nGroupingNo];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        public static Brush GetContactInOutColorAttribute(bool bOn)
        {
            // Both keys were filled in the static constructor, so direct indexing finds every
            // input.
            return _tblContactInOutBrush[bOn];
        }

        public static Brush GetStatusOnOffColorAttribute(bool bOn)
        {
            return _tblStatusOnOffBrush[bOn];
        }

        /// <summary>
        /// フェーダー種別カラー
        /// </summary>
        /// <param name="nFaderKind"></param>
        /// <returns></returns>
        public static Brush GetFaderKindColorAttribute(FaderKind nFaderKind)
        {
            // Only IN_VR, MASTER_VR and RM_VR are filled; any other fader kind returns
            // Transparent.
            if (_tblFaderKindBrush.ContainsKey(nFaderKind) == true)
            {
                return _tblFaderKindBrush[nFaderKind];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        public static Brush GetChKindColorAttribute(ChKind nChKind)
        {
            if (_tblChKindBrush.ContainsKey(nChKind) == true)
            {
                return _tblChKindBrush[nChKind];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Cached during type initialization, so every call returns the same brush instance.
        /// </summary>
        public static Brush GetBoxNormalColorAttribute()
        {
            return _BoxNormalBrush;
        }

        public static Brush GetOperationModuleColorAttribute()
        {
            return _OperationModuleBrush;
        }

        public static Brush GetFlowModuleActiveBrush()
        {
            return _FlowModuleActiveBrush;
        }

        /// <summary>
        /// Unlike the cached tables, this looks the resource up on the main window at every call,
        /// so Application.Current.MainWindow must be set whenever it is called.
        /// </summary>
        public static Brush GetFilterKindBrush(FILTERKIND nFilterKind, bool bSemitransparent, bool bFBS)
        {
            switch (nFilterKind)
            {
                case FILTERKIND.HPF6:
                case FILTERKIND.HPF12:
                case FILTERKIND.HiAttBst:

                // The three kinds in this group share one brush pair, and bFBS has no effect on
                // them.
                if (bSemitransparent == true)
                {
                    return Application.Current.MainWindow.FindResource("Filter_HPF_Brush_Semitransparent") as Brush;
                }
                return Application.Current.MainWindow.FindResource("Filter_HPF_Brush") as Brush;

                case FILTERKIND.LPF6:
                case FILTERKIND.LPF12:
                case FILTERKIND.LoAttBst:

                if (bSemitransparent == true)
                {
                    return Application.Current.MainWindow.FindResource("Filter_LPF_Brush_Semitransparent") as Brush;
                }
                return Application.Current.MainWindow.FindResource("Filter_LPF_Brush") as Brush;

                case FILTERKIND.PEQ:

                // For PEQ, bFBS is checked first and takes precedence: with both flags true, the
                // black semitransparent brush is returned.
                if (bFBS == true)
                {
                    return Application.Current.MainWindow.FindResource("Free_Black_Semitransparent") as Brush;
                }
                else if (bSemitransparent == true)
                {
                    return Application.Current.MainWindow.FindResource("Filter_PEQ_Brush_Semitransparent") as Brush;
                }
                return Application.Current.MainWindow.FindResource("Filter_PEQ_Brush") as Brush;

                case FILTERKIND.Thru:
                case FILTERKIND.Delay:
                // Thru, Delay and any kind not listed return Transparent.
                default:

                return Brushes.Transparent;
            }
        }

        #endregion
    }

}
