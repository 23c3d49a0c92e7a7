/*
 * A popup menu item that forwards its index and header to the base constructor in swapped order,
 * with null and 5 filling the remaining base arguments.
 */
using System.Windows;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.CompCtrl
{
    //-------------------------------------------------------------------------
    public class CompMenuItemViewModel : PopupMenuItemViewModel
    {
        #region CompMenuItemViewModel -

        public CompMenuItemViewModel(string sHeader, int nQIndex)
            : base(nQIndex, sHeader, null, 5)
        {
        }

        #endregion CompMenuItemViewModel -
    }
}
