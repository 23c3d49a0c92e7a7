/*
 * Panel view model for a single EQ point. It only adds EQDataObj, which returns the base data cast
 * to EQPointDataObj.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.PEQCtrl
{
    public class PEQPanelViewModel : EQPanelViewModel
    {
        public PEQPanelViewModel(EQPointDataObj objData)
            : base(objData)
        {
        }

        public EQPointDataObj EQDataObj
        {
            get { return base._data as EQPointDataObj; }
        }
    }
}
