/*
 * Sub view model for an FBS channel; it owns the channel's FBSCtrlViewModel and names itself after
 * the channel number. The constructor creates the control view model first and then makes point 0
 * the active point, so the control view model exists before that selection is made. Any
 * construction failure is logged and rethrown.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSSubViewModel : SPViewModelBase, ISubViewModel
    {
        FBSCtrlViewModel _EQCtrlViewModel;
        public FBSSubViewModel(FBSChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo) :
            base(objData as IBoxDataObjBase)
        {
            try
            {
                _EQCtrlViewModel = new FBSCtrlViewModel(objGraphMinMax, _data as FBSChnlDataObj, objGraphLineInfo);
                (objData as FBSChnlDataObj).ChangeActivePoint(0);
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); throw ee; }
        }

        protected override void OnDispose(bool bDisposing)
        {
            // Base disposal runs only while _IsDisposed is false.
            if (!_IsDisposed)
            {
                base.OnDispose(bDisposing);
            }
        }

        public override string ViewName
        {
            get
            {
                return "FBS " + this.BoxEntity.ChInfo.ChNo.ToString();
            }
        }

        public FBSCtrlViewModel EQCtrlViewModel
        {
            get
            {
                return _EQCtrlViewModel;
            }
        }

        BoxEntity ISubViewModel.BoxEntity
        {
            get
            {
                return this.BoxEntity;
            }
        }
    }
}
