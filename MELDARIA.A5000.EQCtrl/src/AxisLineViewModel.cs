/*
 * Presents one axis line of a graph for binding. It pairs an AxisLineDataObj with a position that
 * is fixed at construction, and exposes a screen offset, a brush and a thickness for drawing.
 * RecalcLine is the only entry point for layout changes: it hands the new length to the data
 * object and then moves the line. X and Y notify bindings only when their value actually changes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class AxisLineViewModel: DataViewModelBase
    {
        // ----------------------------------
        // コンストラクタ
        // ----------------------------------
        public AxisLineViewModel(AxisLineDataObj objData, double dPos)
            : base(objData)
        {
          try
          {
            // Pos has a private setter and is assigned only here, so it stays fixed for the life
            // of the view model; layout changes move X and Y instead.
            Pos = dPos;
          }
          catch (Exception e)
          {
            LoggingHelper.ErrorLog(e);
            throw e;
          }
        }

        public AxisLineDataObj DataObj
        {
            get
            {
                return _data as AxisLineDataObj;
            }
        }

        public double Pos
        {
            get;
            private set;
        }

        double _dX;
        public double X
        {
            get
            {
                return _dX;
            }
            private set
            {
                // This is an exact double comparison, so setting the same value raises no
                // PropertyChanged and a RecalcLine with an unchanged position does not re-trigger
                // bindings.
                if (_dX == value)
                {
                    return;
                }

                _dX = value;
                OnPropertyChanged("X");
            }
        }

        double _dY;
        public double Y
        {
            get
            {
                return _dY;
            }
            private set
            {
                if (_dY == value)
                {
                    return;
                }

                _dY = value;
                OnPropertyChanged("Y");
            }
        }

        public Brush LineBrush
        {
            get
            {
                // A new brush is built on every read, running vertically from light gray at the
                // top to gray at the bottom.
                LinearGradientBrush gradBrush = new LinearGradientBrush();

                gradBrush.StartPoint = new Point(0.5, 0);
                gradBrush.EndPoint = new Point(0.5, 1);
                gradBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 0));
                gradBrush.GradientStops.Add(new GradientStop(Colors.Gray, 1));

                return gradBrush;
            }
        }

        public double LineThickness
        {
            get
            {
                return 0.5;
            }
        }

        // ----------------------------------
        // ラインの再計算
        // ----------------------------------
        public void RecalcLine(double dLength, double dX, double dY)
        {
            // The data object is recalculated before X and Y are set, so anything reacting to the
            // X or Y change already sees the new length.
            this.DataObj.Recalc(dLength);
            this.X = dX;
            this.Y = dY;
        }
    }
}
