/*
 * EQ control view model that PEQSubViewModel creates for output channels. It adds nothing of its
 * own and passes all three data objects to EQCtrlViewModel.
 */
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.PEQCtrl
{
    public class OutEQCtrlViewModel : EQCtrlViewModel
    {
        public OutEQCtrlViewModel(GraphMinMaxDataObj objData, PEQChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData, objEQChnl, objGraphLineInfo)
        {
        }
    }
}
