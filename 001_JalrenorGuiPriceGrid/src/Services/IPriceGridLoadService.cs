namespace Jalrenor.Gui.PriceGrid.Services;

using System;
using Jalrenor.Gui.Markets.Common.Services.Filter;

/// <summary>
/// Defines the <see cref="IPriceGridLoadService" />.
/// </summary>
public interface IPriceGridLoadService : IDisposable
{
    /// <summary>
    /// Gets the LoadGrid.
    /// </summary>
    IObservable<PriceGridLoadArgs> LoadGrid { get; }

    /// <summary>
    /// The Initialize.
    /// </summary>
    /// <param name="filter">The filter<see cref="IObservable{UserMarketsFilterArgs}"/>.</param>
    /// <param name="pageNumber">The pageNumber<see cref="int"/>.</param>
    void Initialize(IObservable<UserMarketsFilterArgs> filter, int pageNumber);
}
