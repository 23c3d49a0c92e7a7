/*
 * View model for one mono output channel's module in the flow. Through the base class it binds to
 * the box's live activity state. It then asks the supplied delegate for this channel's view models
 * for each function box (output EQ, speaker EQ, volume, master volume and meter) and keeps them as
 * read-only properties for the module's controls. The channel name label view model is built on
 * first read.
 */
using System;
using MELDARIA.A5000.CompCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FBSCtrl;
using MELDARIA.A5000.MeterCtrl;
using MELDARIA.A5000.MuteCtrl;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.PEQCtrl;
using MELDARIA.A5000.SPEQCtrl;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// モノラル出力Box用ViewModelクラス
    /// </summary>
    public class FlowModuleMonoOutputViewModel : FlowModuleViewModelBase
    {
        #region メンバフィールド
        /// <summary>
        /// Created lazily by NameLabelViewModel and reused on later reads.
        /// </summary>
        private ChNameLabelViewModel _NameLabelViewModel;
        #endregion メンバフィールド

        #region コンストラクタ
        /// <summary>
        /// モノラル出力Box用ViewModelコンストラクタ
        /// </summary>
        /// <param name="entBox">対象Boxのエンティティ情報</param>
        /// <param name="dlgGetSPVBoxViewModel">対象Chに属するSpecialViewのBoxviewmodelを返す匿名メソッド</param>
        public FlowModuleMonoOutputViewModel(BoxEntity entBox, Func<ChannelInfo, BoxType, IBoxViewModel> dlgGetSPVBoxViewModel)
            : base(entBox)
        {
            // ChInfo is already available here because the base constructor has set ActiveObj.
            // Each delegate result is taken with an as cast, so a missing box, or one of another
            // type, leaves that property null.
            try
            {
                //PEQ用ボックスビューモデル
                PEQViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.OUT_FILTER) as PEQBoxViewModel;
                //SPEQ用ボックスビューモデル
                SPEQViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.SP_FILTER) as SPEQBoxViewModel;
                //Volume用ボックスビューモデル
                VolumeViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.VOLUME) as VolumeBoxViewModel;
                //MasterVR用ボックスビューモデル
                MasterVRViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.MASTER_VOLUME) as VolumeBoxViewModel;
                //MeterKind用ボックスビューモデル
                MeterViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.METER) as MonoMeterBoxViewModel;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so a failing delegate call aborts
                // construction of the module.
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>
        /// OutputEqualizer機能用ViewModelプロパティ
        /// </summary>
        public PEQBoxViewModel PEQViewModel { get; private set; }
        /// <summary>
        /// SPEqualizer機能用ViewModelプロパティ
        /// </summary>
        public SPEQBoxViewModel SPEQViewModel { get; private set; }
        /// <summary>
        /// VolumeControl機能用ViewModelプロパティ
        /// </summary>
        public VolumeBoxViewModel VolumeViewModel { get; private set; }
        /// <summary>
        /// MasterVRVolume機能用ViewModelプロパティ
        /// </summary>
        public VolumeBoxViewModel MasterVRViewModel { get; private set; }
        /// <summary>
        /// MeterKind機能用ViewModelプロパティ
        /// </summary>
        public MonoMeterBoxViewModel MeterViewModel { get; private set; }
        /// <summary>
        /// 表示用チャンネル情報プロパティ
        /// </summary>
        public ChNameLabelViewModel NameLabelViewModel
        {
            get
            {
                // Built once from the channel info with a false flag, then cached in the field.
                if (_NameLabelViewModel == null)
                {
                    _NameLabelViewModel = new ChNameLabelViewModel(ChInfo, false);
                }
                return _NameLabelViewModel;
            }
        }
        #endregion プロパティ
    }
}
