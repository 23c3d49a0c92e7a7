/*
 * A disposable sub view model exposing its BoxEntity and a view name.
 */
namespace MELDARIA.A5000.Data
{
    using System;

    public interface ISubViewModel : IDisposable
    {
        BoxEntity BoxEntity { get; }
        string ViewName { get; }
    }
}
