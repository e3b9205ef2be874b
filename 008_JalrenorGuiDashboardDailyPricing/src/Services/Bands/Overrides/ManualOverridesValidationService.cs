/*
 * Marks each manual price cell valid or invalid and sets the band's error state from the result.
 * The subscription re-emits the whole cell collection whenever any cell's MidPrice or IsTradeable
 * changes, and Validate then runs the checks on a list copy. Cells between the first and last
 * priced cell must have a price. Cells before or after that span may stay empty unless they are
 * mandatory and still tradeable. AttachBandInfo must be called before the first emission.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;

internal sealed class ManualOverridesValidationService : IManualOverridesValidationService, IDisposable
{
    private readonly SerialDisposable _disposable = new SerialDisposable();
    private ManualOverridesBand _band;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~ManualOverridesValidationService()
    {
        Dispose(false);
    }

    public void AttachBandInfo(ManualOverridesBand band)
    {
        _band = band;
    }

    public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
    {
        _disposable.Disposable = dailyPrices
            .Transform(row => row.ManualPriceCell)
            .AutoRefresh(r => r.MidPrice)
            .AutoRefresh(r => r.IsTradeable)
            .ToCollection()
            .Subscribe(prices =>
            {
                // Copied to a List because the checks use Find, GetRange and TrueForAll.
                var priceList = prices.ToList();
                Validate(priceList);
            });
    }

    public void UnsubscribeUpdates()
    {
        _disposable.Disposable?.Dispose();
    }

    private void Validate(List<ManualPriceCell> prices)
    {
        ManualPriceCell lastPrice = prices.LastOrDefault(row => row.MidPrice.HasValue);
        var firstPrice = prices.Find(row => row.MidPrice.HasValue);
        // lastPrice is null only when no cell has a price; firstPrice is then null as well, so
        // there is no interior span to check.
        if (lastPrice != null)
        {
            ValidateContiguousPriceRange(prices, firstPrice, lastPrice);
        }
        ValidateMissingPricesStartOfRange(prices);
        ValidateMissingPricesEndOfRange(prices, lastPrice);

        // Any invalid cell, wherever it sits, produces the same single message.
        if (prices.TrueForAll(p => p.IsValid))
        {
            _band.HasErrors = false;
            _band.ErrorText = null;
        }
        else
        {
            _band.HasErrors = true;
            _band.ErrorText = "Missing Prices";
        }
    }

    private static void ValidateContiguousPriceRange(List<ManualPriceCell> prices, ManualPriceCell firstPrice, ManualPriceCell lastPrice)
    {
        int firstPriceIndex = prices.IndexOf(firstPrice);
        int lastPriceIndex = prices.IndexOf(lastPrice);
        // The count is inclusive. With prices [_, 5, _, 7, _], first is at index 1 and last at 3,
        // so 3 - 1 + 1 = 3 cells are checked and the empty cell at index 2 becomes invalid.
        var range = lastPriceIndex - firstPriceIndex + 1;
        var midRange = prices.GetRange(firstPriceIndex, range).ToList();
        foreach (var price in midRange)
        {
            price.IsValid = price.MidPrice.HasValue;
        }
    }

    private static void ValidateMissingPricesStartOfRange(IEnumerable<ManualPriceCell> prices)
    {
        // These are the leading empty cells up to the first priced one; when no cell has a price,
        // this is every cell.
        var missingPriceRange = prices.TakeWhile(price => !price.MidPrice.HasValue).ToList();
        foreach (var price in missingPriceRange)
        {
            if (!price.Model().IsMandatory)
            {
                price.IsValid = true;
            }
            else
            {
                // A mandatory cell may stay empty only when it has been made non-tradeable.
                price.IsValid = !price.IsTradeable;
            }
        }
    }

    private static void ValidateMissingPricesEndOfRange(IReadOnlyCollection<ManualPriceCell> prices, ManualPriceCell lastPrice)
    {
        var indexOfLastPrice = prices.IndexOf(lastPrice);
        // This counts the cells after the last priced one: with 5 cells and the last price at
        // index 3, 5 - (3 + 1) = 1 trailing cell.
        var missingPricesCount = prices.Count - (indexOfLastPrice + 1);
        if (missingPricesCount == 0)
        {
            return;
        }

        var missingPriceRange = prices.TakeLast(missingPricesCount).ToList();
        foreach (var price in missingPriceRange)
        {
            if (!price.Model().IsMandatory)
            {
                price.IsValid = true;
            }
            else
            {
                price.IsValid = !price.IsTradeable;
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}
