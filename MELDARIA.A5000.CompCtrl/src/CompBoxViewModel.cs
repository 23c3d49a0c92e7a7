/*
 * A view model for one box that turns the data object's IsBoxOn flag into a brush, an On/Off label
 * and meter visibility. It also lazily creates two meter view models. Visibility depends on two
 * things: the shared DataDynamic connection state and IsBoxOn. So it is re-raised from two places:
 * the constructor's subscription to DataDynamic's connect-status event, and
 * DataModel_NotifyPropertyChanged when IsBoxOn changes. Every property reads its values through
 * DataObj, which casts the base's _data to CompDataObj.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompBoxViewModel : BoxViewModelBase
    {
        #region CompBoxViewModel -

        public CompBoxViewModel(CompDataObj objData)
            : base(objData)
        {
            try
            {
                // Subscribing to the shared DataDynamic instance lets a connection change alone
                // re-evaluate MeterVisible, even when the data object itself has not changed.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so construction still fails and the caller
                // sees the exception.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion CompBoxViewModel -

        #region PublicProperty -

        public override string ViewName { get { return "COMP"; } }

        /// <summary>
        /// The as-cast yields null when _data is not a CompDataObj, and every getter below would
        /// then throw NullReferenceException.
        /// </summary>
        private CompDataObj DataObj
        {
            get { return this._data as CompDataObj; }
        }

        #region IsBoxOnBrush ---

        /// <summary>
        /// The brush is found by resource key on the main window; FindResource throws if the key is
        /// missing, and the as-cast gives null if the resource is not a Brush.
        /// </summary>
        public Brush IsBoxOnBrush
        {
            get
            {
                if (this.DataObj.IsBoxOn)
                    return Application.Current.MainWindow.FindResource("Free_Orange") as Brush;
                return Application.Current.MainWindow.FindResource("Free_Blue") as Brush;
            }
        }
        #endregion IsBoxOnBrush ---

        #region IsBoxOnText ---

        public string IsBoxOnText
        {
            get
            {
                if (this.DataObj.IsBoxOn)
                    return "On";
                return "Off";
            }
        }

        #endregion IsBoxOnText ---

        #region MeterVisible ---

        /// <summary>
        /// The result is Visible only when the connection is Online and the box is on; Offline and
        /// any other state give Collapsed.
        /// </summary>
        public Visibility MeterVisible
        {
            get
            {
                var connect = DataDynamic.Instance.GetConnectState();
                switch (connect)
                {
                    case ConnectState.Online:
                        if (this.DataObj.IsBoxOn)
                        {
                            // Reading MeterVisible in the visible case also tells both meters to
                            // refresh their levels. The first such read creates the meters through
                            // their lazy getters.
                            InputMeterViewModel.NotifyRefleshLevel();
                            OutputMeterViewModel.NotifyRefleshLevel();
                            return Visibility.Visible;
                        }
                        else
                            return Visibility.Collapsed;
                    case ConnectState.Offline:
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        #endregion MeterVisible ---

        #region Meter -

        #region InputMeterViewModel ---

        private CompMeterViewModel _InputMeterViewModel;
        public CompMeterViewModel InputMeterViewModel
        {
            get
            {
                if (this._InputMeterViewModel == null)
                {
                    // The meter is built on first access and then reused. The false passed here
                    // and the true for the output meter are the only difference between the two.
                    this._InputMeterViewModel = new CompMeterViewModel(this.DataObj, false, 42, 10);
                }
                return this._InputMeterViewModel;
            }
        }
        #endregion InputMeterViewModel ---

        #region OutputMeterViewModel ---

        private CompMeterViewModel _OutputMeterViewModel;
        public CompMeterViewModel OutputMeterViewModel
        {
            get
            {
                if (this._OutputMeterViewModel == null)
                {
                    this._OutputMeterViewModel = new CompMeterViewModel(this.DataObj, true, 42, 10);
                }
                return this._OutputMeterViewModel;
            }
        }
        #endregion OutputMeterViewModel ---

        #endregion Meter -

        #endregion PublicProperty -

        #region PNotifyPropertyChanged -

        /// <summary>
        /// The base handles the change first. Only an IsBoxOn change matters here, and it re-raises
        /// the three properties computed from it. Exceptions are logged and swallowed, unlike in
        /// the constructor.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "IsBoxOn")
                {
                    this.OnPropertyChanged("IsBoxOnBrush");
                    this.OnPropertyChanged("IsBoxOnText");
                    this.OnPropertyChanged("MeterVisible");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion PNotifyPropertyChanged -

        #region PrivateFunction -

        /// <summary>
        /// A connection status change affects only MeterVisible; the brush and text depend solely
        /// on IsBoxOn.
        /// </summary>
        void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            { 
                this.OnPropertyChanged("MeterVisible");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion PrivateFunction -
    }
}
