/*
 * Lets XAML forward a raw input event to a view-model command. InputEventOperationCommandAction is
 * attached as a trigger action. When invoked, it takes the event argument it receives and bundles
 * it with its bound operation kind and input event manager into an
 * InputEventOperationCommandParam. It then executes its bound Command with that bundle. The
 * parameter object has only private setters, so the command sees the values as they were at
 * invocation.
 */
using System.Windows.Interactivity;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    #region EQPointIF
    /// <summary>
    /// マウスイベントをコマンドに渡すためのアクション抜きトリガー
    /// </summary>
    /// <remarks>XAMLからの呼出し専用。</remarks>
    public class InputEventOperationCommandAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Invoke calls Execute on this command without first asking CanExecute, so the command
        /// receives every firing of the trigger.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(null));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty OpeKindProperty = DependencyProperty.Register("OpeKind", typeof(MELDARIA.UsabilityHelper.OperationKind), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(default(MELDARIA.UsabilityHelper.OperationKind)));
        public MELDARIA.UsabilityHelper.OperationKind OpeKind
        {
            get { return (MELDARIA.UsabilityHelper.OperationKind)GetValue(OpeKindProperty); }
            set { SetValue(OpeKindProperty, value); }
        }

        /// <summary>
        /// Handed to the command with each event; EQPointView passes itself in this same role when
        /// it raises an operation without XAML.
        /// </summary>
        public static readonly DependencyProperty IEManagerProperty = DependencyProperty.Register("IEManager", typeof(IInputEventManager), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(null));
        public IInputEventManager IEManager
        {
            get { return (IInputEventManager)GetValue(IEManagerProperty); }
            set { SetValue(IEManagerProperty, value); }
        }
        

        protected override void Invoke(object parameter)
        {
            // The cast yields null when the trigger passes something other than an input event,
            // and that null is forwarded as is.
            InputEventArgs Args = parameter as InputEventArgs;
            Command.Execute(new InputEventOperationCommandParam(Args, OpeKind, IEManager));
        }
    }

    public class InputEventOperationCommandParam
    {
        public InputEventOperationCommandParam(InputEventArgs args, MELDARIA.UsabilityHelper.OperationKind kind, IInputEventManager man)
        {
            Args = args;
            OperationKind = kind;
            IEManager = man;
        }

        /// <summary>
        /// Null when the operation was raised without an input event, as EQPointView does from its
        /// cursor timer.
        /// </summary>
        public InputEventArgs Args { get; private set; }
        public MELDARIA.UsabilityHelper.OperationKind OperationKind { get; private set; }
        public IInputEventManager IEManager { get; private set; }
    }
    #endregion
}
