/*
 * Chooses the header template of a pricing-grid band from its BandHeaderType, using the four
 * templates assigned to its properties.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    internal class BandHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TenorBandHeaderTemplate { get; set; }

        public DataTemplate ManualCurveBandHeaderTemplate { get; set; }

        public DataTemplate TenorPremiumBandHeaderTemplate { get; set; }

        public DataTemplate LivePriceBandHeaderTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not a BandHeader, and header types without a mapping, return null, so
            // no template is chosen here.
            return item is not BandHeader bandHeader ? null : bandHeader.BandHeaderType switch
            {
                BandHeaderType.TenorHeader => TenorBandHeaderTemplate,
                BandHeaderType.ManualCurveHeader => ManualCurveBandHeaderTemplate,
                BandHeaderType.TenorPremiumsHeader => TenorPremiumBandHeaderTemplate,
                BandHeaderType.LivePriceHeader => LivePriceBandHeaderTemplate,
                _ => null
            };
        }
    }
}
