// Stand-in for the DevExpress NavigationFrame: Source names a page registered with the view locator; the
// frame shows it as its content, builds each page once (pages host singleton views), keeps back/forward
// history in its Journal, raises Navigated after each navigation and ContentRendered once the page is laid out.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.WindowsUI.Navigation;

namespace DevExpress.Xpf.WindowsUI
{
    public class NavigationFrame : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(object), typeof(NavigationFrame), new PropertyMetadata(null, OnSourceChanged));

        private readonly Dictionary<string, object> _pages = new();
        private bool _journalNavigation;

        public event EventHandler<NavigationEventArgs>? Navigated;

        public event EventHandler? ContentRendered;

        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Journal Journal { get; } = new();

        public void GoBack() => ShowFromJournal(Journal.Back());

        public void GoForward() => ShowFromJournal(Journal.Forward());

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var frame = (NavigationFrame)d;
            if (frame._journalNavigation || e.NewValue == null)
            {
                return;
            }

            frame.Journal.Add(e.NewValue);
            frame.Show(e.NewValue);
        }

        private void ShowFromJournal(object source)
        {
            // Source follows the journal without adding a new entry; a binding on it stays in place.
            _journalNavigation = true;
            SetCurrentValue(SourceProperty, source);
            _journalNavigation = false;
            Show(source);
        }

        private void Show(object source)
        {
            var name = (string)source;
            if (!_pages.TryGetValue(name, out var page))
            {
                page = ViewLocator.Default.ResolveView(name);
                _pages[name] = page;
            }

            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs());
            Dispatcher.InvokeAsync(() => ContentRendered?.Invoke(this, EventArgs.Empty), DispatcherPriority.Loaded);
        }
    }
}
