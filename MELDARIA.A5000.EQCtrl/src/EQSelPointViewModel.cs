/*
 * Adapts a single EQ point's data for display. It turns the point's zero-based order and filter
 * type into display text, and lazily builds a detail item view model for the point. It also relays
 * the data model's FilterType change as a change of the derived FilterKindText. OnStartDragTimeout
 * is meant as a DispatcherTimer tick handler and wraps the point's data in a WPF DataObject.
 */
using System;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace MELDARIA.A5000.EQCtrl
{
    public class EQSelPointViewModel : DataViewModelBase
    {
        /// <summary>
        /// 訊息提示視窗
        /// </summary>
        protected Popup m_ppMessage = null;

        private EQPointItemViewModel _PointItemViewModel;

        public EQSelPointViewModel(EQPointDataObj eqObject)
            : base(eqObject) { }

        public EQPointDataObj DataObj
        {
            get
            {
                return _data as EQPointDataObj;
            }
        }

        public string FilterNoText
        {
            get
            {
                // Order is zero-based and shown one-based, so Order 0 displays as "1".
                return (DataObj.Order + 1).ToString();
            }
        }

        public string FilterKindText
        {
            get
            {
                // FilterType is used directly as the index into EQConst.tbTypeName, so it must lie
                // within that table's bounds.
                return EQConst.tbTypeName[DataObj.FilterType];
            }
        }

        public EQPointItemViewModel PointItemViewModel
        {
            get
            {
                // Created on first access and cached, so every later read returns the same
                // instance.
                if (_PointItemViewModel == null)
                {
                    _PointItemViewModel = new EQPointItemViewModel(DataObj);
                }
                return _PointItemViewModel;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // FilterKindText is derived from FilterType, so bindings to the text must be told
                // when the type changes.
                if (e.PropertyName == "FilterType")
                {
                    base.OnPropertyChanged("FilterKindText");
                }
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
            }
        }

        protected void OnStartDragTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer dtStartDrag = sender as DispatcherTimer;
                // Stopping the timer here makes the tick act once per start.
                dtStartDrag.Stop();

                Type dataType = DataObj.GetType();

                // The data is keyed by its runtime type, so a drop target must ask for that exact
                // type to read it back.
                DataObject dragObject = new DataObject(dataType, DataObj);
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
            }
        }
    }
}
