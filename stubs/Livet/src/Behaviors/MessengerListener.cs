// Stands in for Livet's view-side message actions (InteractionMessageTrigger with
// WindowInteractionMessageAction and TransitionInteractionMessageAction; Livet is not served by any
// registry here): a small replacement, attached to a Window.
using System;
using System.Windows;
using Livet.Messaging;
using Livet.Messaging.Windows;

namespace Livet.Behaviors
{
    /// <summary>
    /// Makes a window act on the messages raised on a view model's messenger:
    /// a WindowActionMessage whose key is WindowActionKey closes the window; a TransitionMessage
    /// whose key is TransitionKey opens a TransitionWindowType window modally, with the message's
    /// view model as its DataContext. Messages raised from another thread run on the window's.
    /// </summary>
    public static class MessengerListener
    {
        public static readonly DependencyProperty MessengerProperty = DependencyProperty.RegisterAttached(
            "Messenger", typeof(InteractionMessenger), typeof(MessengerListener), new PropertyMetadata(null, OnMessengerChanged));

        public static readonly DependencyProperty WindowActionKeyProperty = DependencyProperty.RegisterAttached(
            "WindowActionKey", typeof(string), typeof(MessengerListener), new PropertyMetadata(null));

        public static readonly DependencyProperty TransitionKeyProperty = DependencyProperty.RegisterAttached(
            "TransitionKey", typeof(string), typeof(MessengerListener), new PropertyMetadata(null));

        public static readonly DependencyProperty TransitionWindowTypeProperty = DependencyProperty.RegisterAttached(
            "TransitionWindowType", typeof(Type), typeof(MessengerListener), new PropertyMetadata(null));

        public static InteractionMessenger GetMessenger(DependencyObject obj)
        {
            return (InteractionMessenger)obj.GetValue(MessengerProperty);
        }

        public static void SetMessenger(DependencyObject obj, InteractionMessenger value)
        {
            obj.SetValue(MessengerProperty, value);
        }

        public static string GetWindowActionKey(DependencyObject obj)
        {
            return (string)obj.GetValue(WindowActionKeyProperty);
        }

        public static void SetWindowActionKey(DependencyObject obj, string value)
        {
            obj.SetValue(WindowActionKeyProperty, value);
        }

        public static string GetTransitionKey(DependencyObject obj)
        {
            return (string)obj.GetValue(TransitionKeyProperty);
        }

        public static void SetTransitionKey(DependencyObject obj, string value)
        {
            obj.SetValue(TransitionKeyProperty, value);
        }

        public static Type GetTransitionWindowType(DependencyObject obj)
        {
            return (Type)obj.GetValue(TransitionWindowTypeProperty);
        }

        public static void SetTransitionWindowType(DependencyObject obj, Type value)
        {
            obj.SetValue(TransitionWindowTypeProperty, value);
        }

        private static void OnMessengerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Window window = (Window)d;
            InteractionMessenger messenger = e.NewValue as InteractionMessenger;
            if (messenger == null)
            {
                return;
            }

            EventHandler<InteractionMessageRaisedEventArgs> handler =
                (sender, args) => window.Dispatcher.Invoke(new Action(() => Act(window, args.Message)));
            messenger.Raised += handler;
            // A closed window stops listening.
            window.Closed += (sender, args) => messenger.Raised -= handler;
        }

        private static void Act(Window window, InteractionMessage message)
        {
            WindowActionMessage actionMessage = message as WindowActionMessage;
            if (actionMessage != null && actionMessage.MessageKey == GetWindowActionKey(window))
            {
                if (actionMessage.Action == WindowAction.Close)
                {
                    window.Close();
                }
                return;
            }

            TransitionMessage transitionMessage = message as TransitionMessage;
            if (transitionMessage != null && transitionMessage.MessageKey == GetTransitionKey(window))
            {
                Window target = (Window)Activator.CreateInstance(GetTransitionWindowType(window));
                target.DataContext = transitionMessage.TransitionViewModel;
                target.ShowDialog();
            }
        }
    }
}
