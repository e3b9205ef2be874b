// Stand-in for the DevExpress navigation journal: the back and forward history of a NavigationFrame.
namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public class Journal
    {
        private readonly Stack<object> _back = new();
        private readonly Stack<object> _forward = new();
        private object? _current;

        public bool CanGoBack => _back.Count > 0;

        public bool CanGoForward => _forward.Count > 0;

        /// <summary>
        /// A new navigation pushes the current source onto the back history and drops the forward history.
        /// </summary>
        internal void Add(object source)
        {
            if (_current != null)
            {
                _back.Push(_current);
            }

            _forward.Clear();
            _current = source;
        }

        internal object Back()
        {
            _forward.Push(_current!);
            _current = _back.Pop();
            return _current;
        }

        internal object Forward()
        {
            _back.Push(_current!);
            _current = _forward.Pop();
            return _current;
        }
    }
}
