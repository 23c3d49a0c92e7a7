/*
 * A property-change source that also exposes a read-only on/off status.
 */
namespace MELDARIA.A5000.Data
{
    using System.ComponentModel;

    public interface IStatusNotifyDataObj : INotifyPropertyChanged
    {
        bool IsStatusOn { get; }
    }
}
