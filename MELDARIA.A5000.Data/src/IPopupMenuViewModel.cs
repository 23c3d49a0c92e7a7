/*
 * Sets a popup menu's index and reports whether selection is allowed.
 */
namespace MELDARIA.A5000.Data
{
    public interface IPopupMenuViewModel
    {
        void SetIndex(int nIndex);
        bool CanSelectMenu();
    }
}
