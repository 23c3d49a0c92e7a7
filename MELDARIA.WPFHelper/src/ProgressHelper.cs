using System;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Accumulates transferred byte counts against a total and gives the completed share.
    /// </summary>
    public class ProgressHelper
    {
        private long _Total;
        private long _Done;

        public ProgressHelper(long nTotal)
        {
            _Total = nTotal;
        }

        /// <summary>Adds transferred bytes</summary>
        public void Add(long nAmount)
        {
            _Done += nAmount;
        }

        /// <summary>Completed share in percent (0-100)</summary>
        public int Percentage
        {
            get { return (int)(_Done * 100 / _Total); }
        }
    }
}
