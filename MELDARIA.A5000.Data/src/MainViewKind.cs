/*
 * Lists the main view kinds; Flow is 0 and therefore the default.
 */
namespace MELDARIA.A5000.Data
{
    public enum MainViewKind
    {
        Flow,
        LevelMonitor,
        ContactMonitor,
    }
}
