/*
 * Selects the price cell template from the tenor type reported by the PriceCellViewModel in a grid
 * cell, with the monthly template as the fallback for every unmatched case.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    public class PriceCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate YearlyPriceCellTemplate { get; set; }
        public DataTemplate QuarterlyPriceCellTemplate { get; set; }
        public DataTemplate MonthlyPriceCellTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Non-grid items, and values that are not price cells, are drawn as monthly.
            if (!(item is EditGridCellData gridData))
                return MonthlyPriceCellTemplate;
            if (!(gridData.Value is PriceCellViewModel priceCell))
                return MonthlyPriceCellTemplate;

            // PriceCellInfo() is called once per check, so a cell that is neither annual nor
            // quarterly calls it twice.
            if (priceCell.PriceCellInfo().TenorType == RowTenorType.Annual)
                return YearlyPriceCellTemplate;
            if (priceCell.PriceCellInfo().TenorType == RowTenorType.Quarterly)
                return QuarterlyPriceCellTemplate;
            return MonthlyPriceCellTemplate;
        }
    }
}
