/*
 * Builds a context menu of selectable Q entries for one filter and reports the chosen entry
 * through a caller-supplied callback. The constructor picks one static QMenuElement table from the
 * filter kind and display mode and feeds its entries, in order, to AddQItem. AddQItem gives each
 * entry its own RoutedCommand, named by the entry's index, with a CommandBinding on the menu.
 * Entries flagged TopMenu go straight onto the menu, while each run of unflagged entries is
 * gathered under one cascade item followed by a separator. Choosing an item raises its command,
 * whose handler parses the index back from the command name and passes it to the callback.
 */
#region namespace
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
#endregion namespace

#region using
#endregion using

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// Deriving from ContextMenu makes Items and CommandBindings below belong to the menu itself;
    /// all items are built in the constructor and nothing here rebuilds them later.
    /// </summary>
    public class QMenu : ContextMenu
    {
        #region constant
        /// <summary>
        /// Ninety-six entries with indices 0 to 95 in table order, each header a decimal string
        /// shown as is. TopMenu is set on indices 0, 24, 48, 72, 80, 88 and 92, so AddQItem yields
        /// seven top-level items, each followed by a cascade holding the entries up to the next
        /// flagged one: 1 to 23 after 0, 25 to 47 after 24, and so on down to 93 to 95 after 92.
        /// </summary>
        static readonly QMenuElement[] m_aryFineQMenu = new QMenuElement[]{
            new QMenuElement( "0.267",  0, true ),
            new QMenuElement( "0.276",  1, false ),
            new QMenuElement( "0.285",  2, false ),
            new QMenuElement( "0.295",  3, false ),
            new QMenuElement( "0.305",  4, false ),
            new QMenuElement( "0.315",  5, false ),
            new QMenuElement( "0.326",  6, false ),
            new QMenuElement( "0.338",  7, false ),
            new QMenuElement( "0.350",  8, false ),
            new QMenuElement( "0.362",  9, false ),
            new QMenuElement( "0.376", 10, false ),
            new QMenuElement( "0.389", 11, false ),
            new QMenuElement( "0.404", 12, false ),
            new QMenuElement( "0.419", 13, false ),
            new QMenuElement( "0.436", 14, false ),
            new QMenuElement( "0.453", 15, false ),
            new QMenuElement( "0.471", 16, false ),
            new QMenuElement( "0.490", 17, false ),
            new QMenuElement( "0.511", 18, false ),
            new QMenuElement( "0.532", 19, false ),
            new QMenuElement( "0.556", 20, false ),
            new QMenuElement( "0.581", 21, false ),
            new QMenuElement( "0.607", 22, false ),
            new QMenuElement( "0.636", 23, false ),
            new QMenuElement( "0.667", 24, true ),
            new QMenuElement( "0.683", 25, false ),
            new QMenuElement( "0.700", 26, false ),
            new QMenuElement( "0.718", 27, false ),
            new QMenuElement( "0.736", 28, false ),
            new QMenuElement( "0.756", 29, false ),
            new QMenuElement( "0.776", 30, false ),
            new QMenuElement( "0.797", 31, false ),
            new QMenuElement( "0.819", 32, false ),
            new QMenuElement( "0.843", 33, false ),
            new QMenuElement( "0.867", 34, false ),
            new QMenuElement( "0.893", 35, false ),
            new QMenuElement( "0.920", 36, false ),
            new QMenuElement( "0.948", 37, false ),
            new QMenuElement( "0.979", 38, false ),
            new QMenuElement( "1.011", 39, false ),
            new QMenuElement( "1.044", 40, false ),
            new QMenuElement( "1.080", 41, false ),
            new QMenuElement( "1.119", 42, false ),
            new QMenuElement( "1.160", 43, false ),
            new QMenuElement( "1.204", 44, false ),
            new QMenuElement( "1.250", 45, false ),
            new QMenuElement( "1.301", 46, false ),
            new QMenuElement( "1.355", 47, false ),
            new QMenuElement( "1.414", 48, true ),
            new QMenuElement( "1.445", 49, false ),
            new QMenuElement( "1.478", 50, false ),
            new QMenuElement( "1.512", 51, false ),
            new QMenuElement( "1.548", 52, false ),
            new QMenuElement( "1.585", 53, false ),
            new QMenuElement( "1.624", 54, false ),
            new QMenuElement( "1.665", 55, false ),
            new QMenuElement( "1.707", 56, false ),
            new QMenuElement( "1.752", 57, false ),
            new QMenuElement( "1.800", 58, false ),
            new QMenuElement( "1.850", 59, false ),
            new QMenuElement( "1.902", 60, false ),
            new QMenuElement( "1.958", 61, false ),
            new QMenuElement( "2.016", 62, false ),
            new QMenuElement( "2.079", 63, false ),
            new QMenuElement( "2.145", 64, false ),
            new QMenuElement( "2.215", 65, false ),
            new QMenuElement( "2.290", 66, false ),
            new QMenuElement( "2.371", 67, false ),
            new QMenuElement( "2.456", 68, false ),
            new QMenuElement( "2.549", 69, false ),
            new QMenuElement( "2.648", 70, false ),
            new QMenuElement( "2.755", 71, false ),
            new QMenuElement( "2.871", 72, true ),
            new QMenuElement( "2.997", 73, false ),
            new QMenuElement( "3.134", 74, false ),
            new QMenuElement( "3.285", 75, false ),
            new QMenuElement( "3.450", 76, false ),
            new QMenuElement( "3.633", 77, false ),
            new QMenuElement( "3.836", 78, false ),
            new QMenuElement( "4.063", 79, false ),
            new QMenuElement( "4.318", 80, true ),
            new QMenuElement( "4.608", 81, false ),
            new QMenuElement( "4.938", 82, false ),
            new QMenuElement( "5.319", 83, false ),
            new QMenuElement( "5.764", 84, false ),
            new QMenuElement( "6.289", 85, false ),
            new QMenuElement( "6.919", 86, false ),
            new QMenuElement( "7.689", 87, false ),
            new QMenuElement( "8.651", 88, true ),
            new QMenuElement( "9.889", 89, false ),
            new QMenuElement( "11.538",  90, false ),
            new QMenuElement( "13.847",  91, false ),
            new QMenuElement( "17.310",  92, true ),
            new QMenuElement( "23.081",  93, false ),
            new QMenuElement( "34.623",  94, false ),
            new QMenuElement( "69.249",  95, false ),
        };

        /// <summary>
        /// Same 96 indices and the same TopMenu positions as m_aryFineQMenu, with headers written
        /// as fractions, so a given index names the same slot whichever form is shown; headers here
        /// are only display text and are not parsed anywhere in this class.
        /// </summary>
        static readonly QMenuElement[] m_aryFineOctBandMenu = new QMenuElement[]{
            new QMenuElement( "4", 0, true ),
            new QMenuElement( "47/12", 1, false ),
            new QMenuElement( "23/6", 2, false ),
            new QMenuElement( "15/4", 3, false ),
            new QMenuElement( "11/3", 4, false ),
            new QMenuElement( "43/12", 5, false ),
            new QMenuElement( "7/2", 6, false ),
            new QMenuElement( "41/12", 7, false ),
            new QMenuElement( "10/3", 8, false ),
            new QMenuElement( "13/4", 9, false ),
            new QMenuElement( "19/6", 10, false ),
            new QMenuElement( "37/12", 11, false ),
            new QMenuElement( "3", 12, false ),
            new QMenuElement( "35/12", 13, false ),
            new QMenuElement( "17/6", 14, false ),
            new QMenuElement( "11/4", 15, false ),
            new QMenuElement( "8/3", 16, false ),
            new QMenuElement( "31/12", 17, false ),
            new QMenuElement( "5/2", 18, false ),
            new QMenuElement( "29/12", 19, false ),
            new QMenuElement( "7/3", 20, false ),
            new QMenuElement( "9/4", 21, false ),
            new QMenuElement( "13/6", 22, false ),
            new QMenuElement( "25/12", 23, false ),
            new QMenuElement( "2", 24, true ),
            new QMenuElement( "47/24", 25, false ),
            new QMenuElement( "23/12", 26, false ),
            new QMenuElement( "15/8", 27, false ),
            new QMenuElement( "11/6", 28, false ),
            new QMenuElement( "43/24", 29, false ),
            new QMenuElement( "7/4", 30, false ),
            new QMenuElement( "41/24", 31, false ),
            new QMenuElement( "5/3", 32, false ),
            new QMenuElement( "13/8", 33, false ),
            new QMenuElement( "19/12", 34, false ),
            new QMenuElement( "37/24", 35, false ),
            new QMenuElement( "3/2", 36, false ),
            new QMenuElement( "35/24", 37, false ),
            new QMenuElement( "17/12", 38, false ),
            new QMenuElement( "11/8", 39, false ),
            new QMenuElement( "4/3", 40, false ),
            new QMenuElement( "31/24", 41, false ),
            new QMenuElement( "5/4", 42, false ),
            new QMenuElement( "29/24", 43, false ),
            new QMenuElement( "7/6", 44, false ),
            new QMenuElement( "9/8", 45, false ),
            new QMenuElement( "13/12", 46, false ),
            new QMenuElement( "25/24", 47, false ),
            new QMenuElement( "1", 48, true ),
            new QMenuElement( "47/48", 49, false ),
            new QMenuElement( "23/24", 50, false ),
            new QMenuElement( "15/16", 51, false ),
            new QMenuElement( "11/12", 52, false ),
            new QMenuElement( "43/48", 53, false ),
            new QMenuElement( "7/8", 54, false ),
            new QMenuElement( "41/48", 55, false ),
            new QMenuElement( "5/6", 56, false ),
            new QMenuElement( "13/16", 57, false ),
            new QMenuElement( "19/24", 58, false ),
            new QMenuElement( "37/48", 59, false ),
            new QMenuElement( "3/4", 60, false ),
            new QMenuElement( "35/48", 61, false ),
            new QMenuElement( "17/24", 62, false ),
            new QMenuElement( "11/16", 63, false ),
            new QMenuElement( "2/3", 64, false ),
            new QMenuElement( "31/48", 65, false ),
            new QMenuElement( "5/8", 66, false ),
            new QMenuElement( "29/48", 67, false ),
            new QMenuElement( "7/12", 68, false ),
            new QMenuElement( "9/16", 69, false ),
            new QMenuElement( "13/24", 70, false ),
            new QMenuElement( "25/48", 71, false ),
            new QMenuElement( "1/2", 72, true ),
            new QMenuElement( "23/48", 73, false ),
            new QMenuElement( "11/24", 74, false ),
            new QMenuElement( "7/16", 75, false ),
            new QMenuElement( "10/24", 76, false ),
            new QMenuElement( "19/48", 77, false ),
            new QMenuElement( "3/8", 78, false ),
            new QMenuElement( "17/48", 79, false ),
            new QMenuElement( "1/3", 80, true ),
            new QMenuElement( "5/16", 81, false ),
            new QMenuElement( "7/24", 82, false ),
            new QMenuElement( "13/48", 83, false ),
            new QMenuElement( "1/4", 84, false ),
            new QMenuElement( "11/48", 85, false ),
            new QMenuElement( "5/24", 86, false ),
            new QMenuElement( "3/16", 87, false ),
            new QMenuElement( "1/6", 88, true ),
            new QMenuElement( "7/48", 89, false ),
            new QMenuElement( "1/8", 90, false ),
            new QMenuElement( "5/48", 91, false ),
            new QMenuElement( "1/12", 92, true ),
            new QMenuElement( "1/16", 93, false ),
            new QMenuElement( "1/24", 94, false ),
            new QMenuElement( "1/48", 95, false ),
            };

        /// <summary>
        /// Third labeling of the same 96 slots, with three-decimal headers; indices and TopMenu
        /// flags match the other two fine tables entry for entry, so switching display mode changes
        /// only the text.
        /// </summary>
        static readonly QMenuElement[] m_aryFineOctBand2Menu = new QMenuElement[]{
            new QMenuElement("4.000",	0,	true),
            new QMenuElement("3.917",	1,	false),
            new QMenuElement("3.833",	2,	false),
            new QMenuElement("3.750",	3,	false),
            new QMenuElement("3.667",	4,	false),
            new QMenuElement("3.583",	5,	false),
            new QMenuElement("3.500",	6,	false),
            new QMenuElement("3.417",	7,	false),
            new QMenuElement("3.333",	8,	false),
            new QMenuElement("3.250",	9,	false),
            new QMenuElement("3.167",	10,	false),
            new QMenuElement("3.083",	11,	false),
            new QMenuElement("3.000",	12,	false),
            new QMenuElement("2.917",	13,	false),
            new QMenuElement("2.833",	14,	false),
            new QMenuElement("2.750",	15,	false),
            new QMenuElement("2.667",	16,	false),
            new QMenuElement("2.583",	17,	false),
            new QMenuElement("2.500",	18,	false),
            new QMenuElement("2.417",	19,	false),
            new QMenuElement("2.333",	20,	false),
            new QMenuElement("2.250",	21,	false),
            new QMenuElement("2.167",	22,	false),
            new QMenuElement("2.083",	23,	false),
            new QMenuElement("2.000",	24,	true),
            new QMenuElement("1.958",	25,	false),
            new QMenuElement("1.917",	26,	false),
            new QMenuElement("1.875",	27,	false),
            new QMenuElement("1.833",	28,	false),
            new QMenuElement("1.792",	29,	false),
            new QMenuElement("1.750",	30,	false),
            new QMenuElement("1.708",	31,	false),
            new QMenuElement("1.667",	32,	false),
            new QMenuElement("1.625",	33,	false),
            new QMenuElement("1.583",	34,	false),
            new QMenuElement("1.542",	35,	false),
            new QMenuElement("1.500",	36,	false),
            new QMenuElement("1.458",	37,	false),
            new QMenuElement("1.417",	38,	false),
            new QMenuElement("1.375",	39,	false),
            new QMenuElement("1.333",	40,	false),
            new QMenuElement("1.292",	41,	false),
            new QMenuElement("1.250",	42,	false),
            new QMenuElement("1.208",	43,	false),
            new QMenuElement("1.167",	44,	false),
            new QMenuElement("1.125",	45,	false),
            new QMenuElement("1.083",	46,	false),
            new QMenuElement("1.042",	47,	false),
            new QMenuElement("1.000",	48,	true),
            new QMenuElement("0.979",	49,	false),
            new QMenuElement("0.958",	50,	false),
            new QMenuElement("0.938",	51,	false),
            new QMenuElement("0.917",	52,	false),
            new QMenuElement("0.896",	53,	false),
            new QMenuElement("0.875",	54,	false),
            new QMenuElement("0.854",	55,	false),
            new QMenuElement("0.833",	56,	false),
            new QMenuElement("0.813",	57,	false),
            new QMenuElement("0.792",	58,	false),
            new QMenuElement("0.771",	59,	false),
            new QMenuElement("0.750",	60,	false),
            new QMenuElement("0.729",	61,	false),
            new QMenuElement("0.708",	62,	false),
            new QMenuElement("0.688",	63,	false),
            new QMenuElement("0.667",	64,	false),
            new QMenuElement("0.646",	65,	false),
            new QMenuElement("0.625",	66,	false),
            new QMenuElement("0.604",	67,	false),
            new QMenuElement("0.583",	68,	false),
            new QMenuElement("0.563",	69,	false),
            new QMenuElement("0.542",	70,	false),
            new QMenuElement("0.521",	71,	false),
            new QMenuElement("0.500",	72,	true),
            new QMenuElement("0.479",	73,	false),
            new QMenuElement("0.458",	74,	false),
            new QMenuElement("0.438",	75,	false),
            new QMenuElement("0.417",	76,	false),
            new QMenuElement("0.396",	77,	false),
            new QMenuElement("0.375",	78,	false),
            new QMenuElement("0.354",	79,	false),
            new QMenuElement("0.333",	80,	true),
            new QMenuElement("0.313",	81,	false),
            new QMenuElement("0.292",	82,	false),
            new QMenuElement("0.271",	83,	false),
            new QMenuElement("0.250",	84,	false),
            new QMenuElement("0.229",	85,	false),
            new QMenuElement("0.208",	86,	false),
            new QMenuElement("0.188",	87,	false),
            new QMenuElement("0.167",	88,	true),
            new QMenuElement("0.146",	89,	false),
            new QMenuElement("0.125",	90,	false),
            new QMenuElement("0.104",	91,	false),
            new QMenuElement("0.083",	92,	true),
            new QMenuElement("0.063",	93,	false),
            new QMenuElement("0.042",	94,	false),
            new QMenuElement("0.021",	95,	false),
        };

        /// <summary>
        /// Fifty-one entries, indices 0 to 50, used for LPF12 and HPF12 whatever the display mode.
        /// TopMenu at 0, 17, 23, 30, 37 and 44 gives six top-level items, each followed by a
        /// cascade; the last cascade holds 45 to 50, so a separator ends the menu. The same index
        /// number carries a different header here than in the fine tables.
        /// </summary>
        static readonly QMenuElement[] m_aryCoarseQMenu = new QMenuElement[]{
            new QMenuElement( "0.500",  0, true ),
            new QMenuElement( "0.506",  1, false ),
            new QMenuElement( "0.5097",  2, false ),
            new QMenuElement( "0.5103",  3, false ),
            new QMenuElement( "0.518",  4, false ),
            new QMenuElement( "0.521",  5, false ),
            new QMenuElement( "0.532",  6, false ),
            new QMenuElement( "0.541",  7, false ),
            new QMenuElement( "0.555",  8, false ),
            new QMenuElement( "0.560",  9, false ),
            new QMenuElement( "0.564",  10, false ),
            new QMenuElement( "0.577",  11, false ),
            new QMenuElement( "0.601",  12, false ),
            new QMenuElement( "0.611",  13, false ),
            new QMenuElement( "0.618",  14, false ),
            new QMenuElement( "0.661",  15, false ),
            new QMenuElement( "0.691",  16, false ),
            new QMenuElement( "0.707",  17, true ),
            new QMenuElement( "0.711",  18, false ),
            new QMenuElement( "0.802",  19, false ),
            new QMenuElement( "0.806",  20, false ),
            new QMenuElement( "0.900",  21, false ),
            new QMenuElement( "0.917",  22, false ),
            new QMenuElement( "1.000",  23, true ),
            new QMenuElement( "1.023",  24, false ),
            new QMenuElement( "1.126",  25, false ),
            new QMenuElement( "1.226",  26, false ),
            new QMenuElement( "1.274",  27, false ),
            new QMenuElement( "1.307",  28, false ),
            new QMenuElement( "1.325",  29, false ),
            new QMenuElement( "1.432",  30, true ),
            new QMenuElement( "1.450",  31, false ),
            new QMenuElement( "1.505",  32, false ),
            new QMenuElement( "1.559",  33, false ),
            new QMenuElement( "1.606",  34, false ),
            new QMenuElement( "1.607",  35, false ),
            new QMenuElement( "1.618",  36, false ),
            new QMenuElement( "1.687",  37, true ),
            new QMenuElement( "1.692",  38, false ),
            new QMenuElement( "1.719",  39, false ),
            new QMenuElement( "1.758",  40, false ),
            new QMenuElement( "1.781",  41, false ),
            new QMenuElement( "1.825",  42, false ),
            new QMenuElement( "1.835",  43, false ),
            new QMenuElement( "1.908",  44, true ),
            new QMenuElement( "1.932",  45, false ),
            new QMenuElement( "1.956",  46, false ),
            new QMenuElement( "2.053",  47, false ),
            new QMenuElement( "2.192",  48, false ),
            new QMenuElement( "2.247",  49, false ),
            new QMenuElement( "2.563",  50, false ),
            };

        /// <summary>
        /// Eight entries that reuse indices 88 to 95 and the headers of those slots in
        /// m_aryFineQMenu. Every entry is flagged TopMenu, so the Notch menu is a flat list with no
        /// cascades or separators, and the index passed back keeps the fine table's numbering.
        /// </summary>
        static readonly QMenuElement[] m_aryNotchQMenu = new QMenuElement[]{
            new QMenuElement( "8.651",  88, true ),
            new QMenuElement( "9.889",  89, true ),
            new QMenuElement( "11.538",  90, true ),
            new QMenuElement( "13.847",  91, true ),
            new QMenuElement( "17.310",  92, true ),
            new QMenuElement( "23.081",  93, true ),
            new QMenuElement( "34.623",  94, true ),
            new QMenuElement( "69.249",  95, true ),
        };

        /// <summary>
        /// Fraction-form counterpart of m_aryNotchQMenu, with the same indices 88 to 95 and the
        /// same headers as those slots in m_aryFineOctBandMenu, all flagged TopMenu.
        /// </summary>
        static readonly QMenuElement[] m_aryNotchOctBandMenu = new QMenuElement[]{
            new QMenuElement( "1/6",  88, true ),
            new QMenuElement( "7/48",  89, true ),
            new QMenuElement( "1/8",  90, true ),
            new QMenuElement( "5/48",  91, true ),
            new QMenuElement( "1/12",  92, true ),
            new QMenuElement( "1/16",  93, true ),
            new QMenuElement( "1/24",  94, true ),
            new QMenuElement( "1/48",  95, true ),
        };

        /// <summary>
        /// Decimal-form counterpart, matching slots 88 to 95 of m_aryFineOctBand2Menu, all flagged
        /// TopMenu so the menu stays flat.
        /// </summary>
        static readonly QMenuElement[] m_aryNotchOctBand2Menu = new QMenuElement[]{
            new QMenuElement("0.167",	88,	true),
            new QMenuElement("0.146",	89,	true),
            new QMenuElement("0.125",	90,	true),
            new QMenuElement("0.104",	91,	true),
            new QMenuElement("0.083",	92,	true),
            new QMenuElement("0.063",	93,	true),
            new QMenuElement("0.042",	94,	true),
            new QMenuElement("0.021",	95,	true),
        };
        #endregion constant

        #region local fields
        /// <summary>
        /// Filter kind given to the constructor; read only by the table selection there.
        /// </summary>
        private FILTERKIND m_fkCurrent;
        /// <summary>
        /// Index of the entry to show checked. AddQItem compares it with each entry's QIndex, so
        /// when no entry in the chosen table matches, no item is checked.
        /// </summary>
        private int m_nCurrentQIndex;
        /// <summary>
        /// Receives the chosen index when an item is picked; cmdBind_Executed does not read its
        /// bool result.
        /// </summary>
        private Func<int, bool> m_dlgSetQIndex;
        #endregion local fields

        #region property
        #endregion property

        /// <summary>
        /// Initializes a new instance of the <see cref="QMenu"/> class.
        /// </summary>
        public QMenu( FILTERKIND fkCurrent, int nCurrentQIndex, Func<int, bool> dlgSetQIndex, QDispMode nDispMode )
        {
            // Any exception while building the menu is logged and rethrown, so a partly built
            // QMenu is never returned to the caller.
            try
            {
                //
                //  Save
                //
                this.m_fkCurrent = fkCurrent;
                // Must be stored before the AddQItem calls below, because they read it to decide
                // which item gets the check mark.
                this.m_nCurrentQIndex = nCurrentQIndex;
                // Kept for later clicks; the constructor itself does not invoke it.
                this.m_dlgSetQIndex = dlgSetQIndex;
                // Set on the menu so the items it contains inherit this size through WPF property
                // inheritance.
                this.FontSize = 11.0;

                //
                //  Select the Q menu list by filter kind and nDispMode
                //
                QMenuElement[] aryMenu = null;
                // Filter kinds not listed here, and display modes not listed in the inner
                // switches, leave aryMenu null, which leaves the menu with no items.
                switch ( m_fkCurrent )
                {
                    case FILTERKIND.PEQ:
                    case FILTERKIND.APF:
                        // PEQ and APF share the three fine tables; nDispMode only chooses how the
                        // same 96 slots are labeled.
                        switch ( nDispMode )
                        {
                            case QDispMode.QValueDecimal:
                                aryMenu = m_aryFineQMenu;
                                break;

                            case QDispMode.OctBandFraction:
                                aryMenu = m_aryFineOctBandMenu;
                                break;

                            case QDispMode.OctBandDecimal:
                                aryMenu = m_aryFineOctBand2Menu;
                                break;
                        }
                        break;

                    // LPF12 and HPF12 ignore nDispMode and take the coarse table.
                    case FILTERKIND.LPF12:
                    case FILTERKIND.HPF12:
                        aryMenu = m_aryCoarseQMenu;
                        break;

                    case FILTERKIND.Notch:
                        // Notch takes one of the eight-entry tables, in the label form chosen by
                        // nDispMode.
                        switch ( nDispMode )
                        {
                            case QDispMode.QValueDecimal:
                                aryMenu = m_aryNotchQMenu;
                                break;

                            case QDispMode.OctBandFraction:
                                aryMenu = m_aryNotchOctBandMenu;
                                break;

                            case QDispMode.OctBandDecimal:
                                aryMenu = m_aryNotchOctBand2Menu;
                                break;
                        }
                        break;
                }

                //
                //  Create child menu
                //
                if ( aryMenu != null )
                {
                    // Order matters: AddQItem places a non-top entry by looking at the item two
                    // from the end, so entries must arrive in table order for each run to land
                    // under the cascade opened by its first member.
                    foreach ( QMenuElement elem in aryMenu )
                    {
                        this.AddQItem( elem.Header, elem.QIndex, elem.TopMenu );
                    }
                }
            }
            catch ( Exception ex )
            {
                // Recorded here before the rethrow, so the failure is logged even when the caller
                // catches it.
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }

        /// <summary>
        /// Click event of child Q-MenuItem
        /// </summary>
        private void cmdBind_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Unlike the constructor, failures here are logged and not rethrown, so a parse error
            // or an exception from the callback stays inside the command handler.
            try
            {
                // AddQItem ties this handler to one RoutedCommand per binding, so e.Command is the
                // command created for the chosen entry.
                RoutedCommand cmdRoute = e.Command as RoutedCommand;
                if ( cmdRoute != null )
                {
                    // The command's Name is the entry's QIndex as text, set in AddQItem; choosing
                    // the fine Q entry headed 1.414 gives the name "48", which converts back to
                    // 48.
                    int nIndex = Convert.ToInt32( cmdRoute.Name );
                    //
                    //  Callback to EQ-SetControl which host QMenu
                    //
                    this.m_dlgSetQIndex( nIndex );
                }
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
            }
        }

        /// <summary>
        /// Query event of child Q-MenuItem
        /// </summary>
        private void cmdBind_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Every item stays enabled, because a MenuItem with a Command takes its enabled state
            // from CanExecute.
            e.CanExecute = true;
        }

        /// <summary>
        /// Add Q-MenuItem
        /// </summary>
        /// <param name="sHeader">Header text</param>
        /// <param name="nQIndex">CommandParameter binded Q-MenuItem</param>
        /// <param name="bTopMenu">specify cascade child, direct</param>
        private void AddQItem( string sHeader, int nQIndex, bool bTopMenu )
        {
            // A new command per entry carries the index in its Name, which is how cmdBind_Executed
            // learns which entry was chosen without a CommandParameter.
            RoutedCommand cmdRoute = new RoutedCommand( nQIndex.ToString(), typeof( QMenu ) );
            // This binding connects the command to the two handlers; it is registered on the menu
            // at the end of the method, where commands raised by items nested in cascades still
            // reach it while routing upward.
            CommandBinding cmdBind = new CommandBinding( cmdRoute );
            cmdBind.Executed += new ExecutedRoutedEventHandler( cmdBind_Executed );
            cmdBind.CanExecute += new CanExecuteRoutedEventHandler( cmdBind_CanExecute );
            MenuItem md = new MenuItem();
            md.Header = sHeader;
            md.Command = cmdRoute;
            // With m_nCurrentQIndex 48 and the fine Q table, the item headed 1.414 is checked;
            // with a notch table, which holds only 88 to 95, a current index of 48 checks nothing.
            if ( m_nCurrentQIndex == nQIndex )
            {
                md.IsChecked = true;
            }

            //
            //  Add child Q-MenuItem
            //
            if ( bTopMenu )
            {
                //
                //  direct
                //
                this.Items.Add( md );
            }
            else
            {
                //
                //  Create cascade
                //
                bool bAddCascade = false;
                // Fewer than two items means no cascade can sit at Count-2 yet, as right after the
                // first top-level entry, so a new cascade is opened.
                if ( this.Items.Count < 2 )
                {
                    bAddCascade = true;
                }
                else
                {
                    // Each cascade is added with a separator after it, so while a run is open the
                    // cascade sits at Count-2. After a top-level item is added, Count-2 holds a
                    // separator, which is not a MenuItem, or a childless top item, and either case
                    // opens a new cascade.
                    MenuItem miCheck = this.Items[this.Items.Count - 2] as MenuItem;
                    if ( miCheck == null || miCheck.Items.Count < 1 )
                    {
                        bAddCascade = true;
                    }
                }

                //
                //  New add cascade
                //
                if ( bAddCascade )
                {
                    // The cascade is a plain MenuItem with no command, so clicking its header only
                    // opens the submenu.
                    MenuItem miCascade = new MenuItem();
                    // The header reuses the first child's text with an arrow; entry 1 of the fine
                    // Q table gives "0.276 -> ", and that entry also appears inside the cascade.
                    miCascade.Header = string.Format("{0} -> ", sHeader);
                    this.Items.Add( miCascade );
                    // The separator keeps the cascade at Count-2, which the lookup below and the
                    // next AddQItem call depend on.
                    this.Items.Add( new Separator() );
                }

                //
                //  Add child Q-MenuItem to cascade
                //
                MenuItem miParent = this.Items[this.Items.Count - 2] as MenuItem;
                // Count-2 is the open cascade, either just created or found above. Tracing the
                // fine Q table: after entry 0 the items are [0.267]; entry 1 adds a cascade and a
                // separator and goes under the cascade; entries 2 to 23 find that cascade at
                // Count-2 and join it; entry 24 is added after the separator, and entry 25 then
                // sees the separator at Count-2 and opens the next cascade.
                miParent.Items.Add( md );
            }

            //
            //  Add cascade route
            //
            this.CommandBindings.Add( cmdBind );
        }
    }

    /// <summary>
    /// Read-only description of one menu entry: the text shown, the index reported when it is
    /// chosen, and whether it goes at the top level or into a cascade.
    /// </summary>
    internal class QMenuElement
    {
        #region property
        public readonly string Header;
        /// <summary>
        /// Its string form becomes the RoutedCommand name and is parsed back with Convert.ToInt32
        /// when the item is chosen.
        /// </summary>
        public readonly int QIndex;
        /// <summary>
        /// Unflagged entries are grouped under the cascade opened by the first entry of their run.
        /// </summary>
        public readonly bool TopMenu;
        #endregion property

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="sHeader">Header text</param>
        /// <param name="nQIndex">CommandParameter binded Q-MenuItem</param>
        /// <param name="bTopMenu">specify cascade child, direct</param>
        public QMenuElement( string sHeader, int nQIndex, bool bTopMenu )
        {
            this.Header = sHeader;
            this.QIndex = nQIndex;
            this.TopMenu = bTopMenu;
        }
    }
}
