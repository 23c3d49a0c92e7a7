/*
 * Adds no members; the constructor only hands data to the SPViewModelBase constructor.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Data
{
    public abstract class SubViewModelBase : SPViewModelBase
    {
        public SubViewModelBase(IBoxDataObjBase data)
            : base(data)
        {

        }
    }
}
