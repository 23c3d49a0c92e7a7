using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 002 MainApplication. App, MainWindow and VersionDlg are WPF windows and do not load
    /// under Mono; of the jobs they join, the level monitor's (job 20) runs through classes that
    /// load: a meter box's active object, joined to TargetBoxManager as SPVViewAssistant joins every
    /// box, whose change event MainWindow answers by opening the level monitor window.
    /// </summary>
    public class MainApplicationTests
    {
        private class PickedMeter : IActiveExpressionViewModel
        {
            public PickedMeter(ActiveExpressionObj objActive)
            {
                ActiveObj = objActive;
            }

            public ActiveExpressionObj ActiveObj { get; private set; }

            public bool IsActive { get { return ActiveObj.IsActive; } }
        }

        // Job 20: clicking a meter in the flow view makes it the active meter, leaves the target
        // box as it was and asks for a view, with a meter box, which opens the level monitor.
        [Fact]
        public void PickingMeter_AsksToOpenLevelMonitorAndKeepsTargetBox()
        {
            TargetBoxManager.Instance.InitializeTargetBox();
            BoxEntity entTarget = TargetBoxManager.Instance.ActiveTargetBox;
            BoxEntity entMeter = BoxEntity.GetBoxEntity(ChKind.Input, 1, BoxType.METER);
            ActiveExpressionObj objActive = DataDynamic.Instance.GetActiveDataObj(entMeter);
            objActive.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
            NotifyTargetBoxChangedEventArgs args = null;
            EventHandler<NotifyTargetBoxChangedEventArgs> handler = (s, e) => args = e;
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += handler;
            try
            {
                new BoxSelectCommand(new PickedMeter(objActive)).Execute("True");

                Assert.NotNull(args);
                Assert.True(args.OpenView);
                Assert.True(args.ActiveBox.IsMeter);
                Assert.True(entMeter.IsSameBoxParam(TargetBoxManager.Instance.ActiveMeterBox));
                Assert.True(entTarget.IsSameBoxParam(TargetBoxManager.Instance.ActiveTargetBox));
            }
            finally
            {
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent -= handler;
                objActive.NotifyBoxSelectEvent -= TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
            }
        }
    }
}
