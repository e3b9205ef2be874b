/*
 * Code-behind for the manual curve draft page; it only builds the component tree defined in XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Views;

[ExcludeFromCodeCoverage]
public partial class ManualCurveDraftPage
{
    public ManualCurveDraftPage()
    {
        InitializeComponent();
    }
}
