namespace Jalrenor.Gui.PriceGrid.Controllers;

using System;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.PriceGrid.Services;
using Jalrenor.Gui.PriceGrid.ViewModels;

/// <summary>
/// Defines the <see cref="IPriceGridViewModelController" />.
/// </summary>
public interface IPriceGridViewModelController : IDisposable
{
    /// <summary>
    /// The Initialize.
    /// </summary>
    /// <param name="pageNumber">The pageNumber<see cref="int"/>.</param>
    /// <param name="dataSource">The dataSource<see cref="ITenorPriceRowDataSource"/>.</param>
    /// <param name="removePriceBandService">The removePriceBandService<see cref="IRemovePriceBandService"/>.</param>
    /// <param name="scratchPadPriceCurvesService">The scratchPadPriceCurvesService<see cref="IScratchPadPriceCurvesService"/>.</param>
    /// <param name="scratchPadClipboard">The scratchPadClipboard<see cref="IScratchPadClipboard"/>.</param>
    /// <param name="priceGridLoad">The priceGridLoad<see cref="IObservable{PriceGridLoadArgs}"/>.</param>
    void Initialize(
        int pageNumber,
        ITenorPriceRowDataSource dataSource,
        IRemovePriceBandService removePriceBandService,
        IScratchPadPriceCurvesService scratchPadPriceCurvesService,
        IScratchPadClipboard scratchPadClipboard,
        IObservable<PriceGridLoadArgs> priceGridLoad);

    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    PriceGridViewModel ViewModel { get; }
}
