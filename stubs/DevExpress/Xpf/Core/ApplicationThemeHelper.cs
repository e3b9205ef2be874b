// Stand-in for the DevExpress ApplicationThemeHelper: keeps the theme name the application sets; the
// stand-in controls have no themes to apply.
namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; } = string.Empty;
    }
}
