/*
 * Selects the margin cell template from the tenor of the TenorMargin held in a grid cell, so
 * monthly, quarterly and annual rows each get their own template.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    public class MarginCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate YearlyCellTemplate { get; set; }
        public DataTemplate QuarterlyCellTemplate { get; set; }
        public DataTemplate MonthlyCellTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Cells that are not grid cell data, or whose value is not a TenorMargin, fall back to
            // DefaultTemplate rather than to a tenor template.
            if (!(item is EditGridCellData gridData))
                return DefaultTemplate;

            if (!(gridData.Value is TenorMargin tenorMargin))
                return DefaultTemplate;

            switch (tenorMargin.TenorType)
            {
                case RowTenorType.Monthly:
                    return MonthlyCellTemplate;
                case RowTenorType.Quarterly:
                    return QuarterlyCellTemplate;
                case RowTenorType.Annual:
                    return YearlyCellTemplate;
                // An unrecognised tenor type is drawn with the monthly template, not with
                // DefaultTemplate.
                default:
                    return MonthlyCellTemplate;
            }
        }
    }
}
