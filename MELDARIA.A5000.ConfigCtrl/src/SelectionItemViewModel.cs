/*
 * Describes one selectable item by number and text, deriving from the number a grid position in
 * columns of eight and a visibility. Item number 0 is a collapsed placeholder at column 0, row 0.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    public class SelectionItemViewModel : MELDARIA.MVVMHelper.ViewModelBase
    {
        private bool _IsEnabledCtrl = true;

        public SelectionItemViewModel(int nItemNo, string strItemText)
        {
            try
            {
                ItemNo = nItemNo;
                ItemText = strItemText;
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
                throw err;
            }
        }

        public int ItemNo { get; private set; }

        public int Col
        {
            get
            {
                if (ItemNo == 0)
                    return 0;

                // Items 1 to 8 fall in column 0 and 9 to 16 in column 1; item 10 gives (10-1)/8 =
                // 1.
                return (ItemNo - 1) / 8;
            }
        }

        public int Row
        {
            get
            {
                if (ItemNo == 0)
                    return 0;

                // Rows run 1 to 8, keeping row 0 for item 0; item 10 gives ((10-1)%8)+1 = 2.
                return ((ItemNo - 1) % 8) + 1;
            }
        }

        public virtual string ItemText { get; private set; }

        public bool IsEnabledCtrl
        {
            set
            {
                // Notifies on every set, even when the value is unchanged.
                _IsEnabledCtrl = value;
                OnPropertyChanged("IsEnabledCtrl");
            }

            get
            {
                return _IsEnabledCtrl;
            }
        }

        public Visibility ItemVisible
        {
            get
            {
                if (ItemNo == 0)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
    }
}
