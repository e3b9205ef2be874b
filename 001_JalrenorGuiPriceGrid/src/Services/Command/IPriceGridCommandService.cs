namespace Jalrenor.Gui.PriceGrid.Services.Command;

using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels;

/// <summary>
/// Defines the <see cref="IPriceGridCommandService" />.
/// </summary>
internal interface IPriceGridCommandService
{
    /// <summary>
    /// The Initialize.
    /// </summary>
    /// <param name="priceGrid">The priceGrid<see cref="PriceGridViewModel"/>.</param>
    /// <param name="dataSource">The dataSource<see cref="ITenorPriceRowDataSource"/>.</param>
    /// <param name="bandHeaderInfoDataSourceService">The bandHeaderInfoDataSourceService<see cref="IBandHeaderInfoDataSourceService"/>.</param>
    void Initialize(
        PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        IBandHeaderInfoDataSourceService bandHeaderInfoDataSourceService);
}
