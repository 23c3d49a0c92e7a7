using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// VoiceGate 제어 객체를 담당하는 Manager 입니다.
    /// </summary>
    public class GateCtrlManager : SignalProcessingViewManagerBase
    {
        /// <summary>생성자</summary>
        public GateCtrlManager(GateDataObj objData) : base(objData){ }

        /// <summary>BoxView Model</summary>
        public override IBoxViewModel BoxViewModel
        {
            // The gate adds no view logic of its own; the three properties hand back the models
            // the base class built from GateDataObj.
            get { return _BoxViewModel; }
        }

        /// <summary>SubView Model</summary>
        public override ISubViewModel SubViewModel
        {
            get { return _SubViewModel; }
        }

        /// <summary>ContentsView Model</summary>
        public override IContentsViewModel ContentsViewModel
        {
            get { return _ContentsViewModel; }
        }
    }
}
