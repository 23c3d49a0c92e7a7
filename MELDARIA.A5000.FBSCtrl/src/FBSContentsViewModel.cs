/*
 * Contents view model for an FBS channel. It hands the channel data to the base class, exposes it
 * typed as FBSChnlDataObj and names the view after the channel number, e.g. "FBS 3" for channel 3.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSContentsViewModel :  SPViewModelBase, IContentsViewModel
    {
        public FBSContentsViewModel(FBSChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo) :
            base(objData as IBoxDataObjBase)
        {
        }

        public FBSChnlDataObj ChDataObj
        {
            get
            {
                return _data as FBSChnlDataObj;
            }
        }


        public override string ViewName
        {
            get
            {
                return "FBS " + this.BoxEntity.ChInfo.ChNo.ToString();
            }
        }

    }
}
