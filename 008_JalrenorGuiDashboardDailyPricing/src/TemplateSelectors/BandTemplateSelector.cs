/*
 * Chooses the body template of a band from the BandType of an IBandInfo item. For example,
 * ManualOverridesBand reports OverridesBand and gets ManualOverridesBandTemplate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    internal class BandTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ManualOverridesBandTemplate { get; set; }

        public DataTemplate TradeableSwitchBandTemplate { get; set; }

        public DataTemplate EfpBandTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Other items and unmapped band types return null.
            return item is not IBandInfo bandInfo ? null : bandInfo.BandType switch
            {
                BandType.OverridesBand => ManualOverridesBandTemplate,
                BandType.TradeableSwitchBand => TradeableSwitchBandTemplate,
                BandType.EfpBand => EfpBandTemplate,
                _ => null
            };
        }
    }
}
