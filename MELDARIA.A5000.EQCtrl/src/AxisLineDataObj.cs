/*
 * Describes an axis line that starts at the origin and runs along one axis for a given length. The
 * direction, vertical or horizontal, is fixed at construction, and Recalc changes the length and
 * moves the end point onto that axis.
 */
using System;

namespace MELDARIA.A5000.EQCtrl
{
    public class AxisLineDataObj : LineDataObj
    {
        #region Constructor

        public AxisLineDataObj(bool bVerticalLine, double dLength)
        {
            try
            {
                X1 = 0.0;
                Y1 = 0.0;
                IsVerticalLine = bVerticalLine;
                Length = dLength;
            }
            catch (Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region Properties

        public bool IsVerticalLine { get; private set; }

        public double Length { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The constructor sets the length but not X2 or Y2, so the end point is placed only here.
        /// For example, a vertical line with 50 ends at (0, 50).
        /// </summary>
        public void Recalc(double dLength)
        {
            Length = dLength;

            if (IsVerticalLine)
            {
                X2 = 0.0;
                Y2 = Length;
            }
            else
            {
                X2 = Length;
                Y2 = 0.0;
            }
        }

        #endregion
    }
}
