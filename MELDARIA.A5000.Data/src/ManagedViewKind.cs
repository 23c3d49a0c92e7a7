/*
 * Lists the managed window and view kinds, with MainWindow as 0.
 */
namespace MELDARIA.A5000.Data
{
    public enum ManagedViewKind
    {
        MainWindow,
        Contents,
        PopupSub,
        LevelMonitor,
        MaintenanceWindow,
    }
}
