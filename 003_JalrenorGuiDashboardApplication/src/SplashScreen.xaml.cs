/*
 * XAML-defined user control that App shows as the DevExpress splash screen during startup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Application
{
    [ExcludeFromCodeCoverage]
    public partial class SplashScreen : UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
