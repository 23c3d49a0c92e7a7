/*
 * Draws the small response curve of one EQ channel in a fixed 45-by-45 box. The constructor
 * subscribes to the channel's FqQuals FreqRespChanged event and builds the first curve, and each
 * later event rebuilds it. The points come from FqQuals.GetAmplitudeCurve, which is given
 * GetBoxGraphPoint as the mapping to box coordinates and a flag taken from the line-info bypass
 * state. The returned points become one polyline PathGeometry, while visibility and bypass come
 * from the GraphLineInfoDataObj.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    // ----------------------------------
    // ビューモデル
    // ----------------------------------
    public class EQBoxWndViewModel : MVVMHelper.DataViewModelBase
    {
        public EQBoxWndViewModel(EQChnlDataObj objChnlData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objChnlData)
        {
            try
            {
                ChnlDataObj.FqQuals.FreqRespChanged += new EventHandler(FqQuals_FreqRespChanged);
                // GraphLineInfoObj must be set before UpdateGraphPathData, because GetGraphCurve
                // reads IsLineBypass through it; FqQuals must be non-null here, or the
                // subscription above throws, which is logged and rethrown.
                GraphLineInfoObj = objGraphLineInfo;
                UpdateGraphPathData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        // ----------------------------------
        // プロパティ
        // ----------------------------------
        public EQChnlDataObj ChnlDataObj
        {
            get
            {
                return _data as EQChnlDataObj;
            }
        }

        public GraphLineInfoDataObj GraphLineInfoObj
        {
            get;
            private set;
        }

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
                // Both names are raised for every new geometry, so bindings on GraphClip refresh
                // together with the path.
                OnPropertyChanged("GraphPathData");
                OnPropertyChanged("GraphClip");
            }
        }

        // ----------------------------------
        // LineHidden
        // ----------------------------------
        public bool IsLineVisible
        {
            get
            {
                return !GraphLineInfoObj.IsLineHidden;
            }
        }

        // ----------------------------------
        // LineBypass
        // ----------------------------------
        public bool IsLineBypass
        {
            get
            {
                return GraphLineInfoObj.IsLineBypass;
            }
        }

        public Brush LineColorBrush
        {
            get
            {
                return ColorAttribute.GetChannelColorAttribute(ChnlDataObj.BoxEntity.Channel);
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // An IsLineHidden change is re-raised as IsLineVisible because that property is
                // its negation; exceptions here are logged and swallowed, unlike in the
                // constructor.
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "IsLineHidden")
                {
                    OnPropertyChanged("IsLineVisible");
                }
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }

        private void FqQuals_FreqRespChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateGraphPathData();
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }

        // Graph座標計算処理を呼び出し、Graphを更新する
        public void UpdateGraphPathData()
        {
            Point[] pointArray = GetGraphCurve();
            // When no curve is available (FqQuals null or an empty array), the previous geometry
            // is kept and no change is raised.
            if (pointArray != null && pointArray.Length > 0)
            {
                PathFigure pf = new System.Windows.Media.PathFigure();
                pf.StartPoint = pointArray[0];
                PathSegmentCollection figures = new PathSegmentCollection();

                // The first point becomes the StartPoint and each following point adds one
                // straight LineSegment, so n points give n-1 segments, e.g. 3 points give a start
                // and 2 lines.
                for (int i = 1; i < pointArray.Length; i++)
                {
                    LineSegment s = new LineSegment();
                    s.Point = pointArray[i];
                    figures.Add(s);
                }

                pf.Segments = figures;

                PathFigureCollection pfc = new PathFigureCollection();
                pfc.Add(pf);

                /// Graph線データ(PathData)の更新
                this.GraphPathData = new PathGeometry(pfc);
            }
        }

        public Point GetBoxGraphPoint(double dPosX, double dPosY)
        {
            // The mapping bounds are fixed here: x from 20.0 to 20000.0 and y from -15.0 to 15.0,
            // into a rect at the origin 45.0 wide and high.
            return EQFunc.GetGraphPoint(dPosX, dPosY, 20.0, 20000.0, -15.0, 15.0, new Rect(0, 0, 45.0, 45.0));
        }

        private Point[] GetGraphCurve()
        {
            if (ChnlDataObj.FqQuals != null)
            {
                // The bypass flag is passed inverted, so the curve is requested with true when the
                // line is not bypassed.
                return ChnlDataObj.FqQuals.GetAmplitudeCurve(GetBoxGraphPoint, !IsLineBypass);
            }
            return null;
        }

    }
}
