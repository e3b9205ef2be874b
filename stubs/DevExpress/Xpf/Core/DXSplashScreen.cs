// Stand-in for the DevExpress DXSplashScreen: shows a new T in a borderless window until Close.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Shows the window on the calling thread, unlike DevExpress, which uses a separate thread.
    /// </summary>
    public static class DXSplashScreen
    {
        private static Window? _window;

        public static bool IsActive => _window != null;

        public static void Show<T>() where T : new()
        {
            _window = new Window
            {
                Content = new T(),
                Width = 400,
                Height = 250,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            _window.Show();
        }

        public static void Close()
        {
            _window?.Close();
            _window = null;
        }
    }
}
