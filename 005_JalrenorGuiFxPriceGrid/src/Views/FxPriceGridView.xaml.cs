using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Fx.PriceGrid.Controllers;

namespace Jalrenor.Gui.Fx.PriceGrid.Views
{
    /// <summary>
    /// Interaction logic for FxPriceGridView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FxPriceGridView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FxPriceGridView"/> class.
        /// </summary>
        /// <param name="controller">The fx price grid view model controller.</param>
        public FxPriceGridView(IFxPriceGridViewModelController controller)
        {
            // The DataContext is set before InitializeComponent, so bindings made while the XAML
            // loads resolve against the view model from the start.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}
