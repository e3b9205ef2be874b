/*
 * A navigation bar view built with an injected controller whose ViewModel becomes the DataContext
 * before InitializeComponent runs, so bindings created while the XAML is parsed already see the
 * view model.
 */
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Controls
{
    /// <summary>
    /// Interaction logic for NavigationBarControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class NavigationBarControl : UserControl
    {
        public NavigationBarControl(INavigationBarViewModelController controller)
        {
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}
