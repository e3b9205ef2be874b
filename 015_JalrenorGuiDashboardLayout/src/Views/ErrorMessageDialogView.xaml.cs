using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.Common.Controllers;

namespace Jalrenor.Gui.Dashboard.Layout.Views;

/// <summary>
/// Interaction logic for ErrorMessageDialogView.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ErrorMessageDialogView : UserControl
{
  public ErrorMessageDialogView(IErrorMessageDialogViewModelController controller)
  {
    //View binds to the viewmodel that the controller created.
    DataContext = controller.ViewModel;
    // The DataContext is assigned first, so bindings created during InitializeComponent resolve
    // against the controller's view model straight away.
    InitializeComponent();
  }
}
