/*
 * Abstract base for the graph view models, which are 400 by 400 pixels. It builds the background
 * grid lines from a GraphMinMaxDataObj, creates the two axis indicator view models, and converts
 * data values into graph coordinates. Derived classes supply GraphLinePathData and may override
 * RecalcGraph, which the constructor calls once after the grid is built. GetGraphPoint maps a data
 * point linearly onto a rectangle with the minimum X at the left and the maximum Y at the top; its
 * static form is also used by the meter's threshold line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public abstract class SimpleGraphViewModelBase : DataViewModelBase
    {
        #region Members

        private IndicatorViewModel _YIndViewModel;
        private IndicatorViewModel _XIndViewModel;

        /// <summary>
        /// Implemented by derived classes; RecalcGraph raises its change notification so the view
        /// re-reads it.
        /// </summary>
        public abstract PathGeometry GraphLinePathData { get; }

        /// <summary>
        /// Temporary lists used only while building the grid; they are emptied and set to null
        /// afterwards, leaving every line in _LineViewModels.
        /// </summary>
        private List<AxisLineViewModel> _YLineViewModels = new List<AxisLineViewModel>();
        private List<AxisLineViewModel> _XLineViewModels = new List<AxisLineViewModel>();
        private ObservableCollection<AxisLineViewModel> _LineViewModels = new ObservableCollection<AxisLineViewModel>();

        /// <summary>
        /// Fixed graph size in pixels, returned by GraphWidth and GraphHeight and used by the
        /// instance GetGraphPoint.
        /// </summary>
        protected readonly double GRAPH_WIDTH = 400;
        protected readonly double GRAPH_HEIGHT = 400;

        #endregion

        #region Constructers

        public SimpleGraphViewModelBase(DataModelBase objData, GraphMinMaxDataObj objGraphData)
            : base(objData)
        {
            try
            {
                // GraphDataObj must be set before the grids and indicators are created, because
                // both read its ranges.
                GraphDataObj = objGraphData;
                CreateHorizontalGrid();
                CreateVerticalGrid();
                RecalcGraph();
                // Reading YIndViewModel and XIndViewModel here is what creates both indicators.
                YIndViewModel.SetGraphSize(GraphWidth, GraphHeight);
                XIndViewModel.SetGraphSize(GraphWidth, GraphHeight);
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        /// <summary>
        /// The release steps run only once: the line collection is dropped, and both indicators are
        /// disposed and cleared before the base class disposes.
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    if (_LineViewModels != null)
                    {
                        _LineViewModels = null;
                    }
                    if (_YIndViewModel != null)
                    {
                        _YIndViewModel.Dispose();
                        _YIndViewModel = null;
                    }
                    if (_XIndViewModel != null)
                    {
                        _XIndViewModel.Dispose();
                        _XIndViewModel = null;
                    }
                }
            }
            base.OnDispose(bDisposing);
        }

        #endregion

        #region Properties

        public GraphMinMaxDataObj GraphDataObj { get; private set; }

        public ObservableCollection<AxisLineViewModel> LineViewModels
        {
            get { return _LineViewModels; }
        }

        public IndicatorViewModel YIndViewModel
        {
            get
            {
                if (_YIndViewModel == null)
                {
                    _YIndViewModel = new IndicatorViewModel(GraphMinMaxMode.VERTICAL, GraphDataObj, false, false, string.Empty);
                }
                return _YIndViewModel;
            }
        }

        public IndicatorViewModel XIndViewModel
        {
            get
            {
                if (_XIndViewModel == null)
                {
                    _XIndViewModel = new IndicatorViewModel(GraphMinMaxMode.HORIZONTAL_LEVEL, GraphDataObj, false, false, string.Empty);
                }
                return _XIndViewModel;
            }
        }

        /// <summary>
        /// A new clip rectangle the size of the graph is built on each read.
        /// </summary>
        public RectangleGeometry GraphClip
        {
            get { return new RectangleGeometry(new Rect(0, 0, GraphWidth, GraphHeight)); }
        }

        public double GraphWidth
        {
            get { return GRAPH_WIDTH; }
        }

        public double GraphHeight
        {
            get { return GRAPH_HEIGHT; }
        }

        #endregion

        #region Methods

        void CreateHorizontalGrid()
        {
            double dLevel;
            AxisLineViewModel objLine;
            // Creates one horizontal line per level from MaxY down to MinY, including MinY when a
            // step lands on it exactly. For example, MaxY 10, MinY -50 and StepY 10 give 7 lines.
            for (dLevel = GraphDataObj.MaxY; GraphDataObj.MinY <= dLevel; dLevel -= GraphDataObj.StepY)
            {
                objLine = new AxisLineViewModel(new AxisLineDataObj(false, GraphWidth), dLevel);
                _YLineViewModels.Add(objLine);
            }
            double dPos = 0;
            // Lines are spread evenly from the top edge to the bottom edge. With 7 lines the gap
            // is 400 / 6, about 66.7, so the first line sits at 0 and the last at 400.
            double dStep = GraphHeight / (_YLineViewModels.Count - 1);
            foreach (AxisLineViewModel item in _YLineViewModels)
            {
                item.RecalcLine(GraphWidth, 0, dPos);
                dPos += dStep;
                _LineViewModels.Add(item);
            }
            _YLineViewModels.Clear();
            _YLineViewModels = null;
        }

        void CreateVerticalGrid()
        {
            double dLevel;
            AxisLineViewModel objLine;
            // Vertical lines run from MaxX down to MinX, stepping by StepY. They are placed from x
            // 0 rightward, with an even gap of GraphWidth divided by one less than the line count.
            for (dLevel = GraphDataObj.MaxX; GraphDataObj.MinX <= dLevel; dLevel -= GraphDataObj.StepY)
            {
                objLine = new AxisLineViewModel(new AxisLineDataObj(true, GraphHeight), dLevel);
                _XLineViewModels.Add(objLine);
            }
            double dPos = 0;
            double dStep = GraphWidth / (_XLineViewModels.Count - 1);
            foreach (AxisLineViewModel item in _XLineViewModels)
            {
                item.RecalcLine(GraphHeight, dPos, 0);
                dPos += dStep;
                _LineViewModels.Add(item);
            }
            _XLineViewModels.Clear();
            _XLineViewModels = null;
        }

        protected virtual void RecalcGraph()
        {
            OnPropertyChanged("GraphLinePathData");
        }

        protected double GetGraphYPos(double dLevel)
        {
            // Only the Y of the mapped point is used, so the X argument of 0 does not matter.
            return GetGraphPoint(0, dLevel).Y;
        }

        protected double GetGraphXPos(double dLevel)
        {
            // Only the X of the mapped point is used, so the Y argument of 0 does not matter.
            return GetGraphPoint(dLevel, 0).X;
        }

        protected Point GetGraphPoint(double dX, double dY)
        {
            return GetGraphPoint(dX, dY, GraphDataObj.MinX, GraphDataObj.MaxX, GraphDataObj.MinY, GraphDataObj.MaxY,
                                 new Rect(0, 0, GRAPH_WIDTH, GRAPH_HEIGHT));
        }

        /// <summary>
        /// Linear map with X = width * (dX - dMinX) / (dMaxX - dMinX) and Y = height * (dMaxY - dY)
        /// / (dMaxY - dMinY), offset by the rectangle's top-left corner; the factor of 1000 cancels
        /// out. For example, a range of -50 to 10 on a rectangle 400 wide puts dX -20 at 200. Equal
        /// minimum and maximum values divide by zero and give non-finite coordinates.
        /// </summary>
        public static Point GetGraphPoint(double dX, double dY, double dMinX, double dMaxX, double dMinY, double dMaxY, Rect rcGraph)
        {
            double dWidth = rcGraph.Right - rcGraph.Left;
            double dHeight = rcGraph.Bottom - rcGraph.Top;
            double dOriginY = dMaxY;
            double dUnitY = dHeight * 1000 / (dMaxY - dMinY);
            double dUnitX = dWidth * 1000 / (dMaxX - dMinX);
            double dOriginX = dMinX;
            double dPosX = dUnitX * (dX - dOriginX) / 1000;
            double dPosY = dUnitY * (dOriginY - dY) / 1000;
            return new Point(dPosX + rcGraph.Left, dPosY + rcGraph.Top);
        }

        #endregion
    }
}
