/*
 * Main flow view model that collects the per-channel module view models and the box label modules
 * for the input and output sides, along with the master volume view model passed to the
 * constructor. Callers fill it through AddModuleViewModel and AddBoxLabelModuleViewModel. The
 * label properties look up the dictionary by channel kind, so the label module for a kind must be
 * added before its property is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// FlowMainViewクラスViewModel
    /// </summary>
    public class FlowMainViewModel : ViewModelBase, IMainViewModel
    {
        #region メンバフィールド

        /// <summary>
        /// Keyed by channel kind. Only the Input and Output entries are read, through
        /// MonoInputBoxLabel and MonoOutputBoxLabel, which throw KeyNotFoundException if that entry
        /// was never added.
        /// </summary>
        private Dictionary<ChKind, BoxLabelModuleViewModel> _dicBoxLabelModule = new Dictionary<ChKind, BoxLabelModuleViewModel>();
        private ObservableCollection<FlowModuleMonoInputViewModel> _MonoInputModuleViewModels = new ObservableCollection<FlowModuleMonoInputViewModel>();
        private ObservableCollection<FlowModuleMonoOutputViewModel> _MonoOutputModuleViewModels = new ObservableCollection<FlowModuleMonoOutputViewModel>();
        #endregion メンバフィールド

        /// <summary>
        /// FlowMainViewModelコンストラクタ
        /// </summary>
        public FlowMainViewModel(IContentsViewModel vmVolume)
        {
            // The volume view model is taken with an as cast, so a null argument or one of any
            // other type leaves MasterVRViewModel null instead of throwing.
            try
            {
                //Output側のMasterVR
                MasterVRViewModel = vmVolume as VolumeSubViewModel;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw;
            }

        }
        #region プロパティ

        /// <summary>
        /// モノラルInputChannel用Box名表記用ViewModelプロパティ
        /// </summary>
        public BoxLabelModuleViewModel MonoInputBoxLabel { get { return _dicBoxLabelModule[ChKind.Input]; } }
        /// <summary>
        /// モノラルInputChannelのModuleViewModelリスト用プロパティ
        /// </summary>
        public ObservableCollection<FlowModuleMonoInputViewModel> MonoInputModuleViewModels { get { return _MonoInputModuleViewModels; } }
        /// <summary>
        /// モノラルOutputChannel用Box名表記用ViewModelプロパティ
        /// </summary>
        public BoxLabelModuleViewModel MonoOutputBoxLabel { get { return _dicBoxLabelModule[ChKind.Output]; } }
        /// <summary>
        /// モノラルOutputChannelのModuleViewModelリスト用プロパティ
        /// </summary>
        public ObservableCollection<FlowModuleMonoOutputViewModel> MonoOutputModuleViewModels { get { return _MonoOutputModuleViewModels; } }
        /// <summary>
        /// MasterVR用プロパティ
        /// </summary>
        public VolumeSubViewModel MasterVRViewModel { get; private set; }
        #endregion プロパティ

        #region パブリックメソッド

        /// <summary>
        /// モジュール用ViewModel追加処理
        /// </summary>
        /// <param name="nChKind">追加対象Chアイテム種別</param>
        /// <param name="viewmodel">ModuleViewModelクラス</param>
        public void AddModuleViewModel(ChKind nChKind, FlowModuleViewModelBase viewmodel)
        {
            // Any channel kind other than Input or Output is silently ignored.
            switch (nChKind)
            {
                //Chアイテム種別がInputの場合
                case ChKind.Input:
                    // Because of the as cast, a module view model of the wrong subclass is added
                    // as a null entry rather than rejected.
                    _MonoInputModuleViewModels.Add(viewmodel as FlowModuleMonoInputViewModel);
                    break;
                //Chアイテム種別がOutputの場合
                case ChKind.Output:
                    _MonoOutputModuleViewModels.Add(viewmodel as FlowModuleMonoOutputViewModel);
                    break;
            }
        }
        /// <summary>
        /// ボックスラベルモジュール用ViewModel追加処理
        /// </summary>
        /// <param name="nChKind">追加対象Chアイテム種別</param>
        /// <param name="viewmodel">NameLabelViewModelクラス</param>
        public void AddBoxLabelModuleViewModel(ChKind nChKind, BoxLabelModuleViewModel viewmodel)
        {
            // Dictionary.Add throws ArgumentException if a label module for the same channel kind
            // was already added, so each kind can be registered only once.
            _dicBoxLabelModule.Add(nChKind, viewmodel);
        }

        /// <summary>
        /// IMainContentsコントロールへの通知時処理
        /// </summary>
        /// <param name="vmContents">通知対象ContentsViewModel</param>
        public void SetContentsView(IContentsViewModel vmContents)
        {

        }
        
        #endregion パブリックメソッド

    }
}
