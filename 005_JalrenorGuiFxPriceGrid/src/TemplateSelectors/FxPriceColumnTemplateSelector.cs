using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Fx.PriceGrid.TemplateSelectors
{
    /// <summary>
    /// Data template selector to select templates for the fx price grid.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FxPriceColumnTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Data template for a tenor column.
        /// </summary>
        public DataTemplate TenorTemplate { get; set; }

        /// <summary>
        /// Data template for an fx price column.
        /// </summary>
        public DataTemplate FxPriceTemplate { get; set; }

        /// <summary>
        /// Selects templates.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>Data template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The direct cast throws InvalidCastException for an item that is not an FxColumnInfo,
            // so only a null item reaches the check below.
            var columnInfo = (FxColumnInfo)item;

            if (columnInfo == null)
            {
                return null;
            }

            // Every column type other than Tenor gets the price template.
            return columnInfo.ColumnType == FxColumnType.Tenor ? TenorTemplate : FxPriceTemplate;
        }
    }
}
