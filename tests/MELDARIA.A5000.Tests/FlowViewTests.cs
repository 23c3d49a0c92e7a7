using System;
using System.Collections.ObjectModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FlowMainView;
using MELDARIA.A5000.Manager;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 008 FlowMainView, through the classes of its that load under Mono.
    /// The flow view's box view models (BoxViewModelBase, MeterBoxViewModelBase: IBoxViewModel's
    /// IsEnablePasteFunc is a Func of System.Windows.IDataObject), 008's FlowModuleMono*ViewModel
    /// and FlowMainViewModel that hold them, SPVViewAssistant (its ContentsViewManager holds a
    /// FloatingWindow) and the Ctrl managers (their data objects derive SPDataObjBase) do not load,
    /// so a pick starts at the box's active object, joined to TargetBoxManager as SPVViewAssistant
    /// joins it.
    /// </summary>
    public class FlowViewTests
    {
        /// <summary>
        /// The box view model's part in a pick: it hands its active object to BoxSelectCommand.
        /// </summary>
        private class PickedBox : IActiveExpressionViewModel
        {
            public PickedBox(ActiveExpressionObj objActive)
            {
                ActiveObj = objActive;
            }

            public ActiveExpressionObj ActiveObj { get; private set; }

            public bool IsActive { get { return ActiveObj.IsActive; } }
        }

        // Job 12: clicking a box (BoxSelectCmd with "True") makes it the target box, lights it
        // and asks for its view to be opened.
        [Fact]
        public void PickingBox_MakesItTargetAndAsksForItsSubView()
        {
            TargetBoxManager.Instance.InitializeTargetBox();
            BoxEntity entBox = BoxEntity.GetBoxEntity(ChKind.Input, 1, BoxType.IN_FILTER);
            ActiveExpressionObj objActive = DataDynamic.Instance.GetActiveDataObj(entBox);
            objActive.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += objActive._NotifyTargetBoxChangedEventHandler;
            NotifyTargetBoxChangedEventArgs args = null;
            EventHandler<NotifyTargetBoxChangedEventArgs> handler = (s, e) => args = e;
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += handler;
            try
            {
                new BoxSelectCommand(new PickedBox(objActive)).Execute("True");

                Assert.True(entBox.IsSameBoxParam(TargetBoxManager.Instance.ActiveTargetBox));
                Assert.NotNull(args);
                Assert.True(args.OpenView);
                Assert.True(entBox.IsSameBoxParam(args.ActiveBox));
                Assert.True(objActive.IsActive);
            }
            finally
            {
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent -= handler;
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent -= objActive._NotifyTargetBoxChangedEventHandler;
                objActive.NotifyBoxSelectEvent -= TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
            }
        }

        // Job 12, floating window: the contents window shows the contents ContentsViewManager
        // hands on, and closing it (FloatingWindow cancels the close and runs ClosingCommand) docks
        // the view and hides the window.
        [Fact]
        public void ContentsWindow_ShowsHandedContentsAndHidesOnClose()
        {
            ViewStateDataObj objState = ViewSettings.Instance.GetViewStateData(ManagedViewKind.Contents);
            objState.Visible = true;
            objState.IsFloating = true;
            ContentsWindowViewModel vm = new ContentsWindowViewModel();
            ObservableCollection<IContentsViewModel> lstContents = new ObservableCollection<IContentsViewModel>();

            vm.ContentsViewManager_NotifyContentsWindowChangedEvent(null, new NotifyContentsWindowChangedEventArgs(lstContents));
            Assert.Same(lstContents, vm.ContentsViewModels);
            Assert.True(vm.WndVisible);

            vm.ClosingCommand.Execute(null);
            Assert.False(vm.WndVisible);
            Assert.False(objState.IsFloating);
            Assert.True(objState.Visible);
        }

        // Job 1, flow view labels: volume reads by row kind, gate stays blank, other types fall
        // back to the enum name.
        [Theory]
        [InlineData(ChKind.Input, BoxType.VOLUME, "IN VOL", "INPUT VOLUME")]
        [InlineData(ChKind.Output, BoxType.VOLUME, "RM VOL", "REMOTE MASTER VOLUME")]
        [InlineData(ChKind.Output, BoxType.SP_FILTER, "SP EQ", "SPEAKER EQ")]
        [InlineData(ChKind.Input, BoxType.GATE, "", "")]
        [InlineData(ChKind.Input, BoxType.COMP, "COMP", "COMP")]
        public void BoxLabel_NameAndToolTip(ChKind nChKind, BoxType nBoxType, string strName, string strToolTip)
        {
            BoxLabelViewModel vm = new BoxLabelViewModel(nChKind, nBoxType);

            Assert.Equal(strName, vm.Name);
            Assert.Equal(strToolTip, vm.ToolTipText);
        }
    }
}
