/*
 * Disposable monitor that connects an observable price curve to a read-only list of price cells
 * and a column info. It works through the update dispatcher that the caller passes in.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate.Monitors;

public interface ILivePriceCurveMonitor : IDisposable
{
    void MonitorPriceCurve(
        IObservable<PriceCurve> priceCurve,
        IReadOnlyList<PriceCellViewModel> priceCells,
        ColumnInfo columnInfo,
        IPriceGridUpdateDispatcher dispatcher);
}
