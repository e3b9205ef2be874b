using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Fx.PriceGrid.Views
{
    /// <summary>
    /// Interaction logic for FxPriceGridControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FxPriceGridControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FxPriceGridControl"/> class.
        /// </summary>
        public FxPriceGridControl()
        {
            // Loads the XAML content; the control has no other code-behind logic.
            InitializeComponent();
        }
    }
}
