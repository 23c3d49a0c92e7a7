/*
 * Code-behind for a user control that turns a popup's Opened and Closed events into one bubbling
 * routed event, ChildPopupIsOpenChanged. Ancestor elements can then learn when the control's popup
 * opens or closes without holding a reference to it. Each event carries this control as its
 * source, with true on open and false on close.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// GroupingBtnView.xaml の相互作用ロジック
    /// </summary>
    public partial class GroupingBtnView : UserControl, INotifyChildPopupIsOpenChanged
    {
        public GroupingBtnView()
        {
            InitializeComponent();
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, true));
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, false));
        }

        /// <summary>
        /// Registered as bubbling, so a handler on any ancestor receives it; the CLR event below
        /// only adds and removes handlers on this routed event.
        /// </summary>
        public static readonly RoutedEvent ChildPopupIsOpenChangedEvent = EventManager.RegisterRoutedEvent("ChildPopupIsOpenChanged", RoutingStrategy.Bubble, typeof(ChildPopupIsOpenChangedEventHandler), typeof(GroupingBtnView));
        public event ChildPopupIsOpenChangedEventHandler ChildPopupIsOpenChanged
        {
            add { this.AddHandler(ChildPopupIsOpenChangedEvent, value); }
            remove { this.RemoveHandler(ChildPopupIsOpenChangedEvent, value); }
        }
    }
}
