/*
 * Gives the child view models access to graph geometry by forwarding each call to the window view
 * model passed at construction. Only the bounds check is computed here.
 */
using System;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class GraphWndManager
    {
        public GraphWndManager(GraphWndViewModelBase vmWnd)
        {
            try
            {
                GraphWndViewModel = vmWnd;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public GraphWndViewModelBase GraphWndViewModel { get; private set; }

        //相対位置でのGraphのPointの計算処理
        public Point GetGraphPointRelativeToGraph(double dPosX, double dPosY)
        {
            return GraphWndViewModel.GetGraphPointRelativeToGraph(dPosX, dPosY);
        }

        //画面の位置設定
        public void GetXYPosRelativeToMainWindow(ref double dX, ref double dY, Point point)
        {
            // The results come back through the ref parameters, so the caller's dX and dY are
            // overwritten.
            GraphWndViewModel.GetPosRelativeToMainWindow(ref dX, ref dY, point);
        }

        public bool IsInRelativeToGraph(Point ptEQ, double dRadius)
        {
            // The bounds are inclusive on all sides and in graph-relative coordinates, e.g. with a
            // graph width of 200 the points (0, 0) and (200, 0) are inside while (200.1, 0) is
            // outside.
            if (ptEQ.X >= 0 && ptEQ.X <= GraphWndViewModel.GetGraphWidth()
            && ptEQ.Y >= 0 && ptEQ.Y <= GraphWndViewModel.GetGraphHeight())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public Point GetGraphLocation()
        {
            return GraphWndViewModel.GetGraphLocation();
        }

        public Rect GetGraphRect()
        {
            return GraphWndViewModel.GetGraphRect();
        }
    }
}
