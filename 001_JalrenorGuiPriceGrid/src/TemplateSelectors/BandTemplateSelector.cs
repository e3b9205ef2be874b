/*
 * Maps each band view model to its template by IBandInfo.BandType, with one settable template
 * property per band type. For example, ManualPriceBandInfo fixes its BandType to ManualPriceBand
 * in its constructor, so it always receives ManualPriceBandTemplate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    public class BandTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LivePriceBandTemplate { get; set; }
        public DataTemplate PremiumsBandTemplate { get; set; }
        public DataTemplate ManualPriceBandTemplate { get; set; }
        public DataTemplate ChatPriceBandTemplate { get; set; }
        public DataTemplate ChangeOnCloseBandTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not bands, and null, get no template.
            if (!(item is IBandInfo bandInfo)) return null;

            switch (bandInfo.BandType)
            {
                case BandType.LivePriceBand:
                    return LivePriceBandTemplate;
                case BandType.PremiumsBand:
                    return PremiumsBandTemplate;
                case BandType.ManualPriceBand:
                    return ManualPriceBandTemplate;
                case BandType.ChatPriceBand:
                    return ChatPriceBandTemplate;
                case BandType.ChangeOnClose:
                    return ChangeOnCloseBandTemplate;
                // A BandType with no case here, or an unset template property, leaves the band
                // without a template.
                default:
                    return null;
            }
        }
    }
}
