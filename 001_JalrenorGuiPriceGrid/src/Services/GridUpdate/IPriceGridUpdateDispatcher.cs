/*
 * Disposable dispatcher with Start and Stop calls that schedules updates for read-only lists of
 * price cells.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface IPriceGridUpdateDispatcher : IDisposable
{
    void Start();

    void SchedulePriceCellUpdates(IReadOnlyList<PriceCellViewModel> priceCells);

    void Stop();
}
