/*
 * Builds the flow main view model and keeps it fed. The constructor takes the master-volume
 * contents view model from output channel CH0 and passes it into a new FlowMainViewModel. For each
 * channel kind it then adds one label module holding a label for each flow box type, leaving out
 * FLPF. It also adds one flow module per channel of that kind. Flow modules reach box view models
 * through a delegate that calls the SPV assistant. Changes to the contents view reported by the
 * assistant's ContentsViewManager are forwarded to the main view model. When no assistant is
 * given, nothing is built and MainViewModel returns null.
 */
using System;
using System.Collections.Generic;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FlowMainView;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// Implements IMainViewManager. The constructor builds all of the state, and later changes
    /// arrive only through the contents-view event handler.
    /// </summary>
    public class FlowMainViewManager : IMainViewManager
    {
        // メンバー変数 ==========================================================+
        #region メンバー変数
        private FlowMainViewModel _MainViewModel = null;
        #endregion

        // コンストラクタ ==========================================================+
        #region コンストラクタ
        // -----------------------------------------------------------------------+
        // メソッド
        // -----------------------------------------------------------------------+
        #region メソッド
        // -----------------------------------------------------------------------+
        /// コンストラクタ
        /// <param name="assSPV">Box生成担当マネージャー</param>
        // -----------------------------------------------------------------------+
        public FlowMainViewManager(SPVViewAssistant assSPV)
        {
            try
            {
                // With a null assistant, _MainViewModel stays null and no event is subscribed, so
                // MainViewModel returns null.
                if (assSPV != null)
                {
                    // The 'as' cast gives null when the returned manager is missing or is not a
                    // VolumeCtrlManager. In that case vmVol stays null and FlowMainViewModel is
                    // built without a volume contents view model.
                    var volManager = assSPV.GetSPVManager(
                        ChannelInfo.GetChannelInfo(ChKind.Output, DspChNo.CH0), BoxType.MASTER_VOLUME) as VolumeCtrlManager;

                    IContentsViewModel vmVol = null;
                    if (volManager != null)
                    {
                        vmVol = volManager.ContentsViewModel;
                    }

                    _MainViewModel = new FlowMainViewModel(vmVol);

                    // Flow modules get box view models by channel and box type through this
                    // delegate, which only forwards to assSPV.GetSPVBoxViewModel, so the modules
                    // are given no direct reference to the assistant.
                    Func<ChannelInfo, BoxType, IBoxViewModel> GetBoxViewModel = (nChInfo, nBoxType) =>
                    {
                        return assSPV.GetSPVBoxViewModel(nChInfo, nBoxType);
                    };

                    // Each channel kind gets its label module added first and then one flow module
                    // for every channel of that kind, in enumeration order.
                    foreach (var chKind in DataConst.ChKindEnumeration())
                    {
                        // Label追加
                        List<BoxLabelViewModel> listBoxLabel = new List<BoxLabelViewModel>();
                        // FLPF is skipped, so the label module has one label for every other box
                        // type that this enumeration yields for the kind.
                        foreach (BoxType enumBoxType in BoxSearchHelper.FlowViewModuleBoxTypeEnumeration(chKind))
                        {
                            // 6.0.2追加
                            // ファジーフィルターLabelはインスタンスを作らない
                            if (enumBoxType == BoxType.FLPF)
                                continue;

                            var boxLabelViewModel = new BoxLabelViewModel(chKind, enumBoxType);
                            listBoxLabel.Add(boxLabelViewModel);
                        }
                        _MainViewModel.AddBoxLabelModuleViewModel(chKind, new BoxLabelModuleViewModel(listBoxLabel));

                        // The channel's entity is looked up with BoxType.NONE and passed to the
                        // flow module built for that channel.
                        foreach (var info in ChannelInfo.ChannelInfoEnumeration(chKind))
                        {
                            var boxEntity = BoxEntity.GetBoxEntity(info.ChKind, info.Channel, BoxType.NONE);
                            FlowModuleViewModelBase flowModule = null;
                            // Only Input and Output are handled; for any other kind, flowModule
                            // stays null and null is added as the module.
                            switch (info.ChKind)
                            {
                                case ChKind.Input:
                                    flowModule = new FlowModuleMonoInputViewModel(boxEntity, GetBoxViewModel);
                                    break;
                                case ChKind.Output:
                                    flowModule = new FlowModuleMonoOutputViewModel(boxEntity, GetBoxViewModel);
                                    break;
                            }

                            _MainViewModel.AddModuleViewModel(chKind, flowModule);
                        }
                    }

                    // ContentsViewの変更通知イベント取得
                    assSPV.ContentsViewManager.NotifyContentsViewChangedEvent += new EventHandler<NotifyContentsViewChangedEventArgs>(ContentsViewManager_NotifyContentsChangedEvent);
                }
            }
            catch (Exception ex)
            {
                // Construction failures are logged and rethrown, so the manager is not returned
                // half built.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
        #endregion

        // プロパティ =========================================================================+
        #region プロパティ
        // -------------------------------------------------------------------------------------+
        // MainViewModel
        // -------------------------------------------------------------------------------------+
        #region MainViewModel
        /// <summary>
        /// ViewModel
        /// </summary>
        public IMainViewModel MainViewModel
        {
            // Exposes the concrete view model through the interface; it is null when the
            // constructor got no assistant.
            get { return _MainViewModel; }
        }
        #endregion
        #endregion

        /// <summary>
        ///    ContentsView通知
        /// </summary>
        private void ContentsViewManager_NotifyContentsChangedEvent(object sender, NotifyContentsViewChangedEventArgs e)
        {
            // Runs each time the contents view changes. Exceptions are logged here and do not
            // reach the code that raised the event.
            try
            {
                // ContentsViewを設定する
                _MainViewModel.SetContentsView(e.ContentsViewModel);

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
