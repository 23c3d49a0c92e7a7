/*
 * Exposes the channel kind and number, and the box, sub and contents view models for one view.
 */
namespace MELDARIA.A5000.Data
{
    public interface ISPViewManager
    {
        ChKind ChKind { get; }
        int Channel { get; }
        IBoxViewModel BoxViewModel { get; }
        ISubViewModel SubViewModel { get; }
        IContentsViewModel ContentsViewModel { get; }
    }
}
