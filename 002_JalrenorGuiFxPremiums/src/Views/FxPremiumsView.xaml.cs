/*
 * Uses the injected controller's view model as its data context, set before InitializeComponent so
 * that bindings see it from the start.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Fx.Premiums.Controllers;

namespace Jalrenor.Gui.Fx.Premiums.Views;

[ExcludeFromCodeCoverage]
public partial class FxPremiumsView : UserControl
{
   public FxPremiumsView(IFxPremiumsViewModelController controller)
   {
      DataContext = controller.ViewModel;
      InitializeComponent();
   }
}
