/*
 * Code-behind for the selected-point view. Any left mouse press inside it becomes a bubbling
 * EQSelPointViewSelect routed event, so an ancestor can react without handling mouse input itself.
 * The press is observed in the tunnelling preview phase, so it is seen before child elements
 * handle it. The original mouse event is not marked handled and continues to route normally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public partial class EQSelPointView : UserControl
    {
        public static readonly RoutedEvent EQSelPointViewSelectEvent = EventManager.RegisterRoutedEvent("EQSelPointViewSelect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EQSelPointView));
        public event RoutedEventHandler EQSelPointViewSelect
        {
            add
            {
                AddHandler(EQSelPointViewSelectEvent, value);
            }
            remove
            {
                RemoveHandler(EQSelPointViewSelectEvent, value);
            }
        }

        public EQSelPointView()
        {
            try
            {
                // コンポーネントを初期化
                InitializeComponent();

                // プレビューマウスダウンイベントハンドラを登録する
                this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(EQSelPointView_PreviewMouseLeftButtonDown);
            }
            catch (Exception except)
            {
                LoggingHelper.ErrorLog(except);
                throw except;
            }
        }

        private void EQSelPointView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The raised event carries no press data; a handler can learn only which view
                // raised it, through the event source.
                RaiseEvent(new RoutedEventArgs(EQSelPointViewSelectEvent));
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
    }
}
