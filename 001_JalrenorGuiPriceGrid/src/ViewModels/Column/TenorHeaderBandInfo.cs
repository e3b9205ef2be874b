/*
 * Header band for the tenor column: it carries only its BandHeaderType, which
 * BandHeaderTemplateSelector maps to a template, and its Dispose does nothing.
 */
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class TenorHeaderBandInfo : BindableBase, IBandHeaderInfo
    {
        public TenorHeaderBandInfo(BandHeaderType bandHeaderType)
        {
            BandHeaderType = bandHeaderType;
        }

        public BandHeaderType BandHeaderType { get; }

        public void Dispose()
        {
        }
    }
}
