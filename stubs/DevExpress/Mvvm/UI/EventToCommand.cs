// Stand-in for the DevExpress MVVM EventToCommand: runs Command when the element raises the event named by
// EventName (Loaded unless set).
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Runs Command with a null parameter when the named event fires. Unlike DevExpress's
    /// EventToCommand, this stub has no CommandParameter and never passes the event args.
    /// </summary>
    public class EventToCommand : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(EventToCommand));

        private EventInfo? _event;
        private Delegate? _handler;

        public string EventName { get; set; } = "Loaded";

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            _event = AssociatedObject.GetType().GetEvent(EventName)!;
            _handler = Delegate.CreateDelegate(_event.EventHandlerType!, this, typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)!);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching() => _event!.RemoveEventHandler(AssociatedObject, _handler);

        private void OnEvent(object sender, EventArgs e)
        {
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }
    }
}
