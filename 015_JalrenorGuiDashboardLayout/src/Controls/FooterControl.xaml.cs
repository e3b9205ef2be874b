/*
 * A footer view that gets its view model from an injected controller; DataContext is set before
 * InitializeComponent, so XAML bindings resolve against it as soon as they are created.
 */
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class FooterControl : UserControl
    {
        public FooterControl(IFooterViewModelController controller)
        {
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}
