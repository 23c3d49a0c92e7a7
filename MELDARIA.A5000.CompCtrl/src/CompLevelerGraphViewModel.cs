/*
 * Builds WPF path geometry for a level graph from the data object's CThresh, CRatioIndex and
 * CGain, with both axes spanning -80 to 20. The first line runs from the bottom-left corner to the
 * threshold point, then to the right edge at a height set by the ratio. The second line has the
 * same shape, shifted vertically by a term computed from CGain. Each level is turned into a
 * coordinate by the base's GetGraphXPos and GetGraphYPos. When any of the three inputs changes,
 * RecalcGraph raises every derived property so bindings rebuild the paths.
 */
using System.Windows;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompLevelerGraphViewModel : SimpleGraphViewModelBase
    {
        #region YMAX, YMIN

        /// <summary>
        /// YLEVEL_MAX also serves as the top level in End_PosY and as the offset added to CGain for
        /// the second line.
        /// </summary>
        private const double YLEVEL_MAX = 20;

        private const double YLEVEL_MIN = -80;

        /// <summary>
        /// Besides being the grid step passed to the base, this value is subtracted from the
        /// threshold coordinates in the PointCenter properties.
        /// </summary>
        private const double YLEVEL_LINESTEP = 10;

        #endregion YMAX, YMIN

        #region XMAX, XMIN

        private const double XLEVEL_MAX = 20;

        private const double XLEVEL_MIN = -80;

        #endregion XMAX, XMIN

        #region CompLevelerGraphViewModel -

        /// <summary>
        /// The min/max object gets the Y range for both bound pairs plus the line step.
        /// SetUpGraphMinMaxDataObj returns the object, so it can be passed straight to the private
        /// constructor.
        /// </summary>
        public CompLevelerGraphViewModel(CompDataObj objData)
            : this(objData, new GraphMinMaxDataObj().SetUpGraphMinMaxDataObj(YLEVEL_MIN, YLEVEL_MAX, YLEVEL_MIN, YLEVEL_MAX, YLEVEL_LINESTEP))
        {
        }

        private CompLevelerGraphViewModel(CompDataObj obData, GraphMinMaxDataObj objGraphData)
            : base(obData, objGraphData)
        {
        }

        #endregion CompLevelerGraphViewModel -

        #region PublicProperty -

        #region DataObj -

        public CompDataObj DataObj
        {
            get { return _data as CompDataObj; }
        }

        #endregion DataObj -

        #region GraphLinePathData -

        /// <summary>
        /// A new geometry is built on each read: it starts at (0, GraphHeight), goes to the
        /// threshold point, then to (GraphWidth, End_PosY).
        /// </summary>
        public override PathGeometry GraphLinePathData
        {
            get
            {
                PathSegmentCollection objPathSegmentCollection = new PathSegmentCollection();
                objPathSegmentCollection.Add(new LineSegment(new Point(this.Point_PosX, this.Point_PosY), true));
                objPathSegmentCollection.Add(new LineSegment(new Point(this.GraphWidth, this.End_PosY), true));

                PathFigure objPathFigure = new PathFigure();
                objPathFigure.StartPoint = new Point(0, this.GraphHeight);
                objPathFigure.Segments = objPathSegmentCollection;

                PathFigureCollection objPathFigCol = new PathFigureCollection();
                objPathFigCol.Add(objPathFigure);
                return new PathGeometry(objPathFigCol);
            }
        }

        public PathGeometry GraphLinePathData2
        {
            get
            {
                PathSegmentCollection objPathSegmentCollection = new PathSegmentCollection();
                objPathSegmentCollection.Add(new LineSegment(new Point(this.Point_PosX, this.Point_Pos2Y), true));
                objPathSegmentCollection.Add(new LineSegment(new Point(this.GraphWidth, this.End_Pos2Y), true));

                PathFigure objPathFigure = new PathFigure();
                // Every Y of the second line, including this start point, adds GetGraphYPos(CGain
                // + YLEVEL_MAX) to the first line's value.
                objPathFigure.StartPoint = new Point(0, this.GraphHeight + GetGraphYPos(this.DataObj.CGain + YLEVEL_MAX));
                objPathFigure.Segments = objPathSegmentCollection;

                PathFigureCollection objPathFigCol = new PathFigureCollection();
                objPathFigCol.Add(objPathFigure);
                return new PathGeometry(objPathFigCol);
            }
        }

        #endregion GraphLinePathData -

        #region Point_PosX -

        public double Point_PosX
        {
            get { return GetGraphXPos(this.DataObj.CThresh); }
        }

        #endregion Point_PosX -

        #region Point_PosY -

        public double Point_PosY
        {
            get { return GetGraphYPos(this.DataObj.CThresh); }
        }

        #endregion Point_PosY -

        #region End_PosY ---

        public double End_PosY
        {
            get
            {
                double dbValue = this.DataObj.CThresh;
                // CRatioIndex indexes the static ratio table, and an index outside the table
                // throws. Example: CThresh -20 and ratio 0.5 give dbMaxOutput 40, dbOutput 20 and
                // dbPosY 0; ratio 1 would reach 20, the top.
                double dbRatio = CompDataObj.tbRatioValue[this.DataObj.CRatioIndex];
                double dbMaxOutput = YLEVEL_MAX - dbValue;
                double dbOutput = dbMaxOutput * dbRatio;
                double dbPosY = dbValue + dbOutput;

                return GetGraphYPos(dbPosY);
            }
        }

        #endregion End_PosY ---

        #region Point_Pos2Y ---

        public double Point_Pos2Y
        {
            // Example: with CGain 0 the offset is GetGraphYPos(20), the coordinate of the top
            // level, added to the threshold point's Y.
            get { return this.Point_PosY + GetGraphYPos(this.DataObj.CGain + YLEVEL_MAX); }
        }

        #endregion Point_Pos2Y ---

        #region End_Pos2Y ---

        public double End_Pos2Y
        {
            get { return this.End_PosY + GetGraphYPos(this.DataObj.CGain + YLEVEL_MAX); }
        }

        #endregion End_Pos2Y ---

        #region PointCenter_PosX -

        public double PointCenter_PosX
        {
            // The step of 10 is subtracted after conversion, so it shifts the returned coordinate
            // rather than the threshold level.
            get { return GetGraphXPos(this.DataObj.CThresh) - YLEVEL_LINESTEP; }
        }

        #endregion PointCenter_PosX -

        #region PointCenter_PosY -

        public double PointCenter_PosY
        {
            get { return GetGraphYPos(this.DataObj.CThresh) - YLEVEL_LINESTEP; }
        }

        #endregion PointCenter_PosY -

        #region ChColorBrush ---

        /// <summary>
        /// When the box is off, the channel colour is replaced by the Free_White resource from the
        /// main window.
        /// </summary>
        public Brush ChColorBrush
        {
            get
            {
                if (this.DataObj.IsBoxOn)
                    return ColorAttribute.GetChannelColorAttribute(this.DataObj.Channel);
                else
                    return System.Windows.Application.Current.MainWindow.FindResource("Free_White") as Brush;
            }
        }

        #endregion ChColorBrush ---



        #endregion PublicProperty -

        #region PNotifyPropertyChanged -

        /// <summary>
        /// CThresh, CRatioIndex and CGain feed the geometry, so any of them triggers a full
        /// recalculation. IsBoxOn only changes the colour.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            if (e.PropertyName == "CThresh" || e.PropertyName == "CRatioIndex" || e.PropertyName == "CGain")
                RecalcGraph();
            else if (e.PropertyName == "IsBoxOn")
                OnPropertyChanged("ChColorBrush");
        }

        #endregion PNotifyPropertyChanged -

        #region ProtectedFunction -

        /// <summary>
        /// The position properties are raised before the base step. GraphLinePathData2 is not known
        /// to the base, so it is raised here after the base step.
        /// </summary>
        protected override void RecalcGraph()
        {
            this.OnPropertyChanged("Point_PosX");
            this.OnPropertyChanged("Point_PosY");
            this.OnPropertyChanged("End_PosY");
            this.OnPropertyChanged("Point_Pos2Y");
            this.OnPropertyChanged("End_Pos2Y");
            this.OnPropertyChanged("PointCenter_PosX");
            this.OnPropertyChanged("PointCenter_PosY");
            base.RecalcGraph();
            this.OnPropertyChanged("GraphLinePathData2");
        }

        #endregion ProtectedFunction -
    }
}
