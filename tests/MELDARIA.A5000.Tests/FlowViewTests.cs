using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FlowMainView;
using MELDARIA.A5000.Manager;
using MELDARIA.A5000.SubViewCtrl;
using Xunit;
using Xunit.Abstractions;

namespace MELDARIA.A5000.Tests
{
    public class FlowViewTests
    {
        private readonly ITestOutputHelper _out;
        public FlowViewTests(ITestOutputHelper o) { _out = o; }

        private void Try(string name, Action a)
        {
            try { a(); _out.WriteLine(name + ": OK"); }
            catch (Exception ex) { _out.WriteLine(name + ": " + ex.GetType().Name + " " + ex.Message + " | " + (ex.InnerException != null ? ex.InnerException.Message : "")); }
        }

        [Fact]
        public void Explore()
        {
            Try("tbm", () => {
                var box = BoxEntity.GetBoxEntity(ChKind.Input, 1, BoxType.IN_FILTER);
                var act = DataDynamic.Instance.GetActiveDataObj(box);
                act.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
                bool open = false;
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += (s, e) => open = e.OpenView;
                new BoxSelectCommand(new Act(act)).Execute("True");
                _out.WriteLine("target " + TargetBoxManager.Instance.ActiveTargetBox.BoxType + TargetBoxManager.Instance.ActiveTargetBox.Channel + " open " + open);
            });
            SubViewManager svm = null;
            Try("svm", () => { svm = new SubViewManager(b => null); });
            Try("svm-change", () => { svm.ChangeContents(BoxEntity.GetBoxEntity(ChKind.Input, 1, BoxType.IN_FILTER)); _out.WriteLine("sub " + svm.SubViewModel); });
            Try("popup-direct", () => { var p = new PopupSubViewModel(); p.SetItemViewModel(new Sub()); p.IsPopupOpen = true; });
            Try("mwvm-open", () => { var m = A5000Director.Instance.MainWndViewModel; m.PopupSubViewOpen(new Sub()); _out.WriteLine("" + m.PopupViewModel.IsPopupOpen + m.IsRibbonMenuEnable); });
            Try("mwvm-open2", () => { var m = A5000Director.Instance.MainWndViewModel; m.PopupSubViewOpen(new Sub()); _out.WriteLine("" + m.PopupViewModel.IsPopupOpen ); });
        }
        class Sub : ISubViewModel { public BoxEntity BoxEntity => null; public string ViewName => "x"; public void Dispose() { } }
        class Act : IActiveExpressionViewModel { public Act(ActiveExpressionObj o) { ActiveObj = o; } public ActiveExpressionObj ActiveObj { get; } public bool IsActive => false; }
    }
}
