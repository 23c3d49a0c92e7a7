/*
 * Holds the two end points of a line segment as X1, Y1, X2 and Y2 and raises a change notice
 * through DataModelBase whenever one of them takes a new value. The four-argument constructor sets
 * the fields directly, so it raises no notices, and setting a property to its current value does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    public class LineDataObj : MELDARIA.MVVMHelper.DataModelBase {
        double _dX1;
        double _dY1;
        double _dX2;
        double _dY2;

        public LineDataObj() { }
        public LineDataObj(double dX1, double dY1, double dX2, double dY2) {
            try {
                this._dX1 = dX1;
                this._dY1 = dY1;
                this._dX2 = dX2;
                this._dY2 = dY2;
            }
            catch(Exception ex) {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        public double X1 {
            get {return this._dX1;}
            set {
                // The comparison is exact equality, so even a tiny difference notifies; NaN never
                // equals itself, so assigning NaN always notifies.
                if(this._dX1 == value) { return;}
                this._dX1 = value;base.OnNotifyPropertyChanged("X1");
            }
        }
        public double Y1 {
            get { return this._dY1; }
            set
            {
                if (this._dY1 == value) { return; }
                this._dY1 = value; base.OnNotifyPropertyChanged("Y1");
            }
        }

        public double X2 {
            get { return this._dX2; }
            set
            {
                if (this._dX2 == value) { return; }
                this._dX2 = value; base.OnNotifyPropertyChanged("X2");
            }
        }

        public double Y2 {
            get { return this._dY2; }
            set
            {
                if (this._dY2 == value) { return; }
                this._dY2 = value; base.OnNotifyPropertyChanged("Y2");
            }
        }
    }
}
