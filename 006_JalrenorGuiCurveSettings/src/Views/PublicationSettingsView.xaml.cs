/*
 * Code-behind for the settings view: it receives the screen controller by injection and sets its
 * ViewModel as DataContext before InitializeComponent, so elements built from the XAML inherit it.
 */
using Jalrenor.Gui.CurveSettings.Controllers;
using Jalrenor.Gui.CurveSettings.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.CurveSettings.Views
{
    /// <summary>
    /// Interaction logic for PublicationSettingsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PublicationSettingsView : UserControl
    {
        public PublicationSettingsView(ICurveSettingsViewModelController controller)
        {
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}
