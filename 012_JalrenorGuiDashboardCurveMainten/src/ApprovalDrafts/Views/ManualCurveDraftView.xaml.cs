/*
 * Code-behind that binds the manual curve draft view to its controller's view model, setting
 * DataContext before the XAML components are built.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Controllers;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Views;

[ExcludeFromCodeCoverage]
public partial class ManualCurveDraftView
{
    public ManualCurveDraftView(IManualCurveDraftController controller)
    {
        DataContext = controller.ViewModel;      
        InitializeComponent();
    }
}
