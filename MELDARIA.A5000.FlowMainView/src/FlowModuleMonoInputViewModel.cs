/*
 * Builds the flow-view row for a mono input channel by asking a caller-supplied delegate for each
 * processing stage's view model (meter, input EQ, compressor, FBS, volume and mute), keyed by the
 * channel info and box type. The base class receives the box entity first, which makes ChInfo and
 * BoxEntity available to the constructor and properties here. The stage properties are set once in
 * the constructor and cannot be changed from outside afterwards. The channel name label is built
 * lazily on first read, and a visibility property reuses the constructor's channel rule to show or
 * hide the stereo slot.
 */
using System;
using System.Windows;
using MELDARIA.A5000.CompCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FBSCtrl;
using MELDARIA.A5000.MeterCtrl;
using MELDARIA.A5000.MuteCtrl;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.PEQCtrl;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// モノラル入力Box用ViewModelクラス
    /// </summary>
    public class FlowModuleMonoInputViewModel : FlowModuleViewModelBase
    {
        #region メンバフィールド
        /// <summary>
        /// Cache for NameLabelViewModel; stays null until the getter is first read.
        /// </summary>
        private ChNameLabelViewModel _NameLabelViewModel;
        #endregion メンバフィールド

        #region コンストラクタ
        /// <summary>
        /// モノラル入力Box用ViewModelコンストラクタ
        /// </summary>
        /// <param name="entBox">対象Boxのエンティティ情報</param>
        /// <param name="dlgGetSPVBoxViewModel">対象Chに属するSpecialViewのBoxviewmodelを返す匿名メソッド</param>
        public FlowModuleMonoInputViewModel(BoxEntity entBox, Func<ChannelInfo, BoxType, IBoxViewModel> dlgGetSPVBoxViewModel)
            : base(entBox)
        {
            // Each stage is looked up by its own BoxType; the as casts turn a view model of
            // another type into null instead of throwing, so a missing or mismatched stage leaves
            // its property null.
            try
            {
                //Meter用ボックスビューモデル
                MeterViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.METER) as MonoMeterBoxViewModel;
                //PEQ用ボックスビューモデル
                PEQViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.IN_FILTER) as PEQBoxViewModel;
                // Only channels 0 and 1 get compressor and FBS view models; for others both stay
                // null.
                if (entBox.Channel < 2)
                {
                    //Comp用ボックスビューモデル
                    CompViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.COMP) as CompBoxViewModel;
                    //FBS用ボックスビューモデル
                    FBSViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.FBS) as FBSBoxViewModel;
                }
                //Volume用ボックスビューモデル
                VolumeViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.VOLUME) as VolumeBoxViewModel;
                //Mute用ボックスビューモデル
                MuteViewModel = dlgGetSPVBoxViewModel(ChInfo, BoxType.MUTE) as MuteBoxViewModel;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // The failure is logged here before it propagates.
                LoggingHelper.ErrorLog(ex);
                // Rethrowing makes construction fail, so no row is produced with only some of its
                // stages assigned.
                throw;
            }
        }
        #endregion コンストラクタ
        #region プロパティ
        /// <summary>
        /// 表示用チャンネル情報プロパティ
        /// </summary>
        public ChNameLabelViewModel NameLabelViewModel
        {
            get
            {
                // The label view model is created on the first read and the same instance is
                // returned on every later read, so bindings share one object.
                if (_NameLabelViewModel == null)
                {
                    // ChInfo comes from the base class, so the label follows the same channel as
                    // the stage view models.
                    _NameLabelViewModel = new ChNameLabelViewModel(ChInfo, false);
                }
                return _NameLabelViewModel;
            }
        }
        /// <summary>
        /// MeterKind機能用ViewModelプロパティ
        /// </summary>
        public MonoMeterBoxViewModel MeterViewModel { get; private set; }
        /// <summary>
        /// InputEqualizer機能用ViewModelプロパティ
        /// </summary>
        public PEQBoxViewModel PEQViewModel { get; private set; }
        /// <summary>
        /// Comprassion機能用ViewModelプロパティ
        /// </summary>
        public CompBoxViewModel CompViewModel { get; private set; }
        /// <summary>
        /// FBSuppresor機能用ViewModelプロパティ
        /// </summary>
        public FBSBoxViewModel FBSViewModel { get; private set; }
        /// <summary>
        /// VolumeControl機能用ViewModelプロパティ
        /// </summary>
        public VolumeBoxViewModel VolumeViewModel { get; private set; }
        /// <summary>
        /// Mute機能用ViewModelプロパティ
        /// </summary>
        public MuteBoxViewModel MuteViewModel { get; private set; }
        /// <summary>
        /// Stereo機能用Boxの表示可否プロパティ
        /// </summary>
        public Visibility IsStereCollapsed
        {
            get
            {
                // Uses the same channel-below-2 rule as the constructor; Hidden keeps the slot's
                // space so rows stay aligned.
                if (BoxEntity.Channel < 2)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }
        #endregion プロパティ
    }
}
