/*
 * Lets a type expose the InputEventManager it uses.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.EQCtrl
{
    public interface IInputEventManager
    {
        InputEventManager InputEventManager
        {
            get;
        }
    }
}
