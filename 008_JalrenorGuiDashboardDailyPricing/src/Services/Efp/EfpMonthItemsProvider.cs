/*
 * Builds the EFP months offered to rows: the twelve months after today's system date. Each month
 * can be selected only if it is not before the earliest monthly tenor in the live price curve. The
 * list is rebuilt whenever the system date or that minimum tenor changes. Each emitted list is
 * cached, so EfpMonthItemsSnapshot returns the latest one, or null before the first emission.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;

internal class EfpMonthItemsProvider : IEfpMonthItemsProvider
{
    private readonly ISystemDateProvider _systemDateProvider;
    private List<EfpMonthItem>? _efpMonthItems;

    public EfpMonthItemsProvider(ISystemDateProvider systemDateProvider)
    {
        _systemDateProvider = systemDateProvider;
    }

    public IObservable<List<EfpMonthItem>> GetEfpMonthItems(ILivePriceStreamService livePriceStream)
    {
        // Null dates are filtered out, so CombineLatest waits for a real date.
        IObservable<DateTime> systemDate = _systemDateProvider.SystemDate
                                                                   .Where(date => date != null)
                                                                   .Select(date => date!.Value);

        return MinTenor(livePriceStream)
               .CombineLatest(systemDate, GetEfpMonthItems)
               .Do(values => _efpMonthItems = values);
    }

    public List<EfpMonthItem>? EfpMonthItemsSnapshot()
    {
        return _efpMonthItems;
    }

    // Republish Min tenor through DistinctUntilChanged, otherwise every tick generates the same list
    private static IObservable<MonthlyTenor> MinTenor(ILivePriceStreamService livePriceStream)
    {
        return livePriceStream
               .PriceCurve
               .Where(pc => pc != null)
               .Select(pc => pc.MonthlyPrices.Tenors.Min())
               .DistinctUntilChanged();
    }

    private static List<EfpMonthItem> GetEfpMonthItems(MonthlyTenor start, DateTime today)
    {
        // The range starts at 1, so the current month is never offered. Example: today in March
        // with minimum tenor May gives April through next March, with April not selectable.
        return Enumerable.Range(1, 12).Select(i =>
                                              {
                                                  var tenor = new MonthlyTenor(today.AddMonths(i));

                                                  var isSelectable = tenor >= start;

                                                  return new EfpMonthItem(tenor, isSelectable);

                                              }).ToList();
    }
}
