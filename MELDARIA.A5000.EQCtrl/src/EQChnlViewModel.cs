/*
 * Turns the frequency response held by an FqQuals object into a WPF PathGeometry for one channel,
 * and exposes the line's visibility, bypass state, color, thickness and clip for binding. A
 * FreqRespChanged event from FqQuals, or an IsLineBypass change on the line data, calls
 * UpdateGraphPathData. That method fetches points through GetGraphCurve, using the graph window
 * manager's point conversion, and then replaces the geometry. Setting the geometry raises both
 * GraphPathData and GraphClip. An IsLineHidden change only re-raises IsLineVisible and leaves the
 * path as it is.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.EQCtrl
{
    public enum EQValueParam
    {
        Freq,
        Gain
    }

    /// <summary>
    /// Draws one channel's response curve, rebuilding the path whenever the frequency response
    /// changes.
    /// </summary>
    public class EQChnlViewModel : DataViewModelBase
    {
        #region Constructors

        /// <summary>
        /// A null objFqQualsData fails at the subscription; the exception is logged and rethrown,
        /// so no view model is returned.
        /// </summary>
        public EQChnlViewModel(GraphLineInfoDataObj objData, FqQuals objFqQualsData, GraphWndManager manGraphWnd)
            :base(objData)
        {
            try
            {
                FqQualsDataObj = objFqQualsData;
                // This subscription is never removed, so the FqQuals object keeps this view model
                // alive.
                FqQualsDataObj.FreqRespChanged += new EventHandler(FqQuals_FreqRespChanged);
                GraphWndManager = manGraphWnd;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion ==============================

        #region Properties

        public FqQuals FqQualsDataObj { get; private set; }

        private GraphWndManager GraphWndManager { get; set; }

        /// <summary>
        /// Returns null when the base data is not a GraphLineInfoDataObj, and the line properties
        /// below would then throw on access.
        /// </summary>
        public GraphLineInfoDataObj DataObj
        {
            get
            {
                return _data as GraphLineInfoDataObj;
            }
        }

        /// <summary>
        /// Stays null until the first non-empty curve arrives, so nothing is drawn before then.
        /// </summary>
        private PathGeometry _pgGraph;
        public PathGeometry GraphPathData
        {
            get
            {
                return _pgGraph;
            }
            private set
            {
                _pgGraph = value;
                // The clip is raised together with the path so that a graph resize, picked up on
                // the next redraw, also updates the clip.
                OnPropertyChanged("GraphPathData");
                OnPropertyChanged("GraphClip");
            }
        }

        public RectangleGeometry GraphClip
        {
            get 
            {
                // Read from the manager on every get, so the clip follows the graph's current size
                // rather than its size at construction.
                Rect rectGraph = GraphWndManager.GetGraphRect();
                // Keeps the size but moves the rectangle to the origin, because the points are
                // relative to the graph.
                rectGraph = new Rect(0, 0, rectGraph.Width, rectGraph.Height);
                return new RectangleGeometry(rectGraph);
            }
        }

        public bool IsLineVisible
        {
            get 
            {
                return !DataObj.IsLineHidden;
            }
        }

        public bool IsLineBypass
        {
            get 
            {
                return DataObj.IsLineBypass;
            }
        }

        public virtual Brush LineColorBrush
        {
            get
            {
                // Computed on each read from the channel; this class raises no change notification
                // for it.
                return ColorAttribute.GetChannelColorAttribute(DataObj.Channel);
            }
        }

        public double GraphPathThickness
        {
            get
            {
                return 3.0;
            }
        }

        #endregion

        #region Events

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first, before this class's own notifications.
                base.DataModel_NotifyPropertyChanged(sender, e);

                switch (e.PropertyName)
                {
                    case "IsLineHidden":
                        OnPropertyChanged("IsLineVisible");
                        break;
                    case "IsLineBypass":
                        // The curve itself depends on the bypass flag, so the path is rebuilt
                        // rather than only re-raised.
                        UpdateGraphPathData();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so they do not propagate back into the code that
                // raised the data object's change.
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void FqQuals_FreqRespChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateGraphPathData();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// An empty or null curve leaves the previous path in place instead of clearing it.
        /// </summary>
        public void UpdateGraphPathData()
        {
            Point[] aryPtGraph = GetGraphCurve();

            if (aryPtGraph != null && aryPtGraph.Length > 0)
            {
                PathFigure spgCurve = new PathFigure();
                // The first point is the start and each later point adds one straight segment: 4
                // points give a start point and 3 LineSegments, and a single point gives a figure
                // with no segments.
                spgCurve.StartPoint = aryPtGraph[0];

                PathSegmentCollection lineSegment = new PathSegmentCollection();
                for (int i = 1; i < aryPtGraph.Length; i++)
                {
                    LineSegment spsLine = new LineSegment();
                    spsLine.Point = aryPtGraph[i];
                    lineSegment.Add(spsLine);
                }

                spgCurve.Segments = lineSegment;

                PathFigureCollection pathFigureCurve = new PathFigureCollection();
                pathFigureCurve.Add(spgCurve);

                // A new geometry is built each time instead of editing the old one, and assigning
                // it through the setter raises the notifications.
                GraphPathData = new PathGeometry(pathFigureCurve);
            }
        }

        private Point[] GetGraphCurve()
        {
            Point[] aryPtGraph = null;
            if (FqQualsDataObj != null)
            {
                // With bypass on, the curve is requested with the EQ disabled.
                aryPtGraph = FqQualsDataObj.GetAmplitudeCurve(GraphWndManager.GetGraphPointRelativeToGraph, !IsLineBypass);
            }

            // Null when there is no FqQuals object, which UpdateGraphPathData treats as nothing to
            // draw.
            return aryPtGraph;
        }

        #endregion ==============================
    }
}
