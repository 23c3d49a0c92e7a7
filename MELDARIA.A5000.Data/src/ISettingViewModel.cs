/*
 * A settings view exposes its name and an OK action guarded by CanOKExecute.
 */
namespace MELDARIA.A5000.Data
{
    public interface ISettingViewModel
    {
        string ViewName { get; }
        void OKExecute();
        bool CanOKExecute();
    }
}
