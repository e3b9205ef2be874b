/*
 * Chooses the header template for a grid band by switching on IBandHeaderInfo.BandHeaderType. The
 * three templates are plain settable properties, so they are assigned where the selector is
 * declared, and any left unset yield null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    internal class BandHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TenorHeaderTemplate { get; set; }
        public DataTemplate LivePriceHeaderTemplate { get; set; }
        public DataTemplate ManualPriceHeaderTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a band header, including null, gets no template.
            if (!(item is IBandHeaderInfo bandHeaderInfo))
                return null;

            switch (bandHeaderInfo.BandHeaderType)
            {
                case BandHeaderType.TenorBandHeader:
                    return TenorHeaderTemplate;
                case BandHeaderType.LivePriceHeader:
                    return LivePriceHeaderTemplate;
                case BandHeaderType.ManualPriceHeader:
                    return ManualPriceHeaderTemplate;
                default:
                    return null;
            }
        }
    }
}
