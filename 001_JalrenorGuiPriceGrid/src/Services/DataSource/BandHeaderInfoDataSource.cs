/*
 * Declares the concrete data source for band header infos. It adds no members of its own and takes
 * its item storage and behaviour from DynamicDataSource<IBandHeaderInfo>, exposing them through
 * IBandHeaderInfoDataSource.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource
{
    [SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Reviewed.")]
    [ExcludeFromCodeCoverage]
    class BandHeaderInfoDataSource : DynamicDataSource<IBandHeaderInfo>, IBandHeaderInfoDataSource
    {
        
    }
}
