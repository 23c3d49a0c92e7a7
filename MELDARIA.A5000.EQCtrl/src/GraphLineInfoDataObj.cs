/*
 * Holds the display flags for one graph line: whether the line is hidden and whether it is shown
 * as bypassed. The channel number is fixed at construction, and both flags start false.
 */
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class GraphLineInfoDataObj : DataModelBase
    {
        #region Constructors

        public GraphLineInfoDataObj(int nChannel)
        {
            m_nChannel = nChannel;
            m_bLineHidden = false;
            m_bLineBypass = false;
        }

        #endregion ==============================

        #region Properties

        protected int m_nChannel;
        public int Channel
        {
            get
            {
                return m_nChannel;
            }
        }

        protected bool m_bLineHidden;
        public bool IsLineHidden
        {
            get
            {
                return m_bLineHidden;
            }
            // The setter raises a notification on every assignment, even when the value is
            // unchanged. IsLineBypass behaves the same way.
            set
            {
                m_bLineHidden = value;
                OnNotifyPropertyChanged("IsLineHidden");
            }
        }

        protected bool m_bLineBypass;
        public bool IsLineBypass
        {
            get
            {
                return m_bLineBypass;
            }
            set
            {
                m_bLineBypass = value;
                OnNotifyPropertyChanged("IsLineBypass");
            }
        }

        #endregion ==============================
    }
}
