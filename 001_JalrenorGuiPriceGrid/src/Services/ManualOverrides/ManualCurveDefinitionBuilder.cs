/*
 * Keeps the latest set of manual curve definitions from the curve control service, keyed by Id,
 * and builds an outgoing derived curve definition from one of them plus the grid's current prices.
 * Each non-null emission from the stream replaces the whole dictionary under a lock, and lookups
 * take the same lock, so a build never mixes two snapshots. Disposing the builder ends the
 * subscription.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides
{
    internal sealed class ManualCurveDefinitionBuilder : IManualCurveDefinitionBuilder, IDisposable
    {
        private readonly IDisposable _disposable;
        private bool _disposed;
        private readonly object _synch = new();
        /// <summary>
        /// Starts empty, so a build requested before the first emission returns null.
        /// </summary>
        private Dictionary<int, ManualCurveDefinition<DataContracts.MonthlyTenor>> _manualCurveDefinitions = new();

        public ManualCurveDefinitionBuilder(ICurveControlService curveControlService)
        {
            // Null emissions are ignored and keep the previous dictionary. Duplicate Ids within
            // one emission make ToDictionary throw inside the subscriber.
            _disposable = curveControlService.ManualCurveDefinitions
                .Where(mcd => mcd != null)
                .Subscribe(mcd =>
                {
                    lock (_synch)
                    {
                        _manualCurveDefinitions = mcd.ToDictionary(d => d.Id);
                    }
                });
        }

        [ExcludeFromCodeCoverage]
        ~ManualCurveDefinitionBuilder()
        {
            Dispose(false);
        }

        public DerivedCurveDefinition? GetManualCurveDefinitionWithOverrides(int curveId, List<PriceCellViewModel> priceCells)
        {
            lock (_synch)
            {
                // An Id that is not in the latest snapshot gives null, which callers must handle.
                if (!_manualCurveDefinitions.TryGetValue(curveId, out var manualCurveDefinition))
                {
                    return null;
                }
                
                // Only Monthly rows with a monthly tenor and a mid price become overrides. A
                // cell without a price is left out rather than sent as an empty point.
                var priceCurveOverrides = priceCells
                    .Where(pc => pc.PriceCellInfo().TenorType == RowTenorType.Monthly 
                                 && pc.PriceCellInfo().MonthlyTenor.HasValue 
                                 && pc.MidPrice.HasValue)
                    .Select(GetCurvePoint)
                    .ToList();
                
                // Every field is copied from the stored definition except the overrides, which
                // come from the grid cells. For example, a Monthly cell showing 55.25 becomes a
                // curve point for its month with the value 55.25.
                return new DerivedCurveDefinition(
                    new DerivedCurveDefinition<DataContracts.MonthlyTenor>(
                        new ManualCurveDefinition<DataContracts.MonthlyTenor>(
                            manualCurveDefinition.Id,
                            manualCurveDefinition.Name,
                            manualCurveDefinition.Description,
                            manualCurveDefinition.PriceCurveDefinitionId,
                            manualCurveDefinition.PublisherId,
                            priceCurveOverrides,
                            null,
                            manualCurveDefinition.Timestamp,
                            manualCurveDefinition.EomRollAction,
                            manualCurveDefinition.ExternalSourceFeed,
                            manualCurveDefinition.ExternalSourceProductId,
                            manualCurveDefinition.EomRollAnchorReferenceCurve,
                            manualCurveDefinition.CalendarId)));
            }
        }

        private static CurvePoint<DataContracts.MonthlyTenor> GetCurvePoint(PriceCellViewModel priceCell)
        {
            double? price = priceCell.MidPrice.HasValue ? Convert.ToDouble(priceCell.MidPrice.Value) : null;
            // The filter above lets through only cells that have a monthly tenor, so the
            // null-forgiving access holds here.
            return new CurvePoint<DataContracts.MonthlyTenor>(priceCell.PriceCellInfo().MonthlyTenor!.Value, price);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) { return; }
            // Only an explicit Dispose ends the subscription. The finalizer only marks the builder
            // as disposed.
            if (disposing) { _disposable.Dispose(); }
            _disposed = true;
        }
    }
}
