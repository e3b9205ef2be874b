/*
 * WPF code-behind for a user control with no code of its own. Its contents are declared in the
 * matching XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for CurveApprovalsNavigationPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CurveApprovalsNavigationPage : UserControl
    {
        public CurveApprovalsNavigationPage()
        {
            // InitializeComponent builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
