/*
 * Rebuilds the rows of a price grid from the tenors found in live and manual price curve streams,
 * keeping rows that still match and adding any that are missing. GenerateTenorPriceRows first asks
 * the tenor tree generator for a tenor sequence spanning the stream data. It then flags existing
 * rows as Retain or Delete and strips cells for curves no longer in the column order. Last, it
 * walks the sequence in order, inserting new rows by tenor value and filling each row's missing
 * cells at their column positions. Each new row is linked to the most recent annual or quarterly
 * tenor seen before it.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder
{
    internal sealed class PriceGridBuilderService : IPriceGridBuilderService
    {
        private readonly ICurrentBusinessDateProvider _currentBusinessDateProvider;
        private readonly ITenorTreeGenerator _tenorTreeGenerator;
        private readonly IPriceCellProvider _priceCellProvider;
        private readonly ILogger _log;

        public PriceGridBuilderService(ICurrentBusinessDateProvider currentBusinessDateProvider,
                                       ITenorTreeGenerator tenorTreeGenerator,
                                       IPriceCellProvider priceCellProvider,
                                       ILoggerFactory loggerFactory)
        {
            _currentBusinessDateProvider = currentBusinessDateProvider;
            _tenorTreeGenerator = tenorTreeGenerator;
            _priceCellProvider = priceCellProvider;

            // The logger is named after the runtime type, so entries read as coming from
            // PriceGridBuilderService.
            _log = loggerFactory.Create(GetType().Name);
        }

        public List<TenorPriceRowEnvelope> GenerateTenorPriceRows(IList<TenorPriceRowViewModel> tenorPriceRows,
                                                          List<ILivePriceStreamService> livePriceStreams,
                                                          List<IManualPriceStreamService> manualPriceStreams,
                                                          List<LinkedCurve> columnOrder)
        {
            List<TenorEnvelope> tenors = GetTenorRangeSequence(livePriceStreams, manualPriceStreams);
            // Every existing row gets an envelope in its original order, so rows flagged Delete
            // stay in the returned list and still count as neighbours when new rows are
            // positioned.
            List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes = GetTenorPriceRowEnvelopesWithDeletions(tenorPriceRows, tenors);

            var currentTenorsUi = tenorPriceRowEnvelopes
                .Where(env => env.RefreshStatus == RowRefreshStatus.Retain)
                .Select(env => env.TenorPriceRow)
                .ToArray();

            // Only rows flagged Retain lose their stale cells; rows flagged Delete keep theirs.
            if (currentTenorsUi.Any())
            {
                _log.Info("Removing redundant Columns");
                RemoveRedundantPriceCurveColumns(currentTenorsUi, columnOrder);
            }

            // Lookup existing rows
            Dictionary<string, TenorPriceRowViewModel> lookup = currentTenorsUi.ToDictionary(row => row.Tenor.TenorIdentifier);

            TenorEnvelope annualParent = null;
            TenorEnvelope quarterlyParent = null;
            _log.Info("Adding Rows...");
            // Keys run 0, 1, 2… in column order, so each key is the cell index that curve should
            // occupy in a row.
            SortedList<int, PriceCurveDetails> detailsByColumnOrder = GetDetailsByColumnOrder(livePriceStreams, manualPriceStreams, columnOrder);

            tenors.ForEach(envelope =>
            {
                // Add new rows if missing
                if (!lookup.TryGetValue(envelope.TenorIdentifier, out TenorPriceRowViewModel row))
                {
                    row = AddTenorRow(tenorPriceRowEnvelopes, envelope, annualParent, quarterlyParent);
                }

                // Sort Price Cells In Column Order
                foreach (KeyValuePair<int, PriceCurveDetails> kvp in detailsByColumnOrder)
                {
                    if (row.PriceCells.Any(pc => pc.PriceCellInfo().Id == kvp.Value.LinkedCurve) == false)
                    {
                        PriceCellViewModel priceCell = CreatePriceCell(envelope, kvp.Value);
                        row.PriceCells.Insert(kvp.Key, priceCell);
                    }
                }

                // Annual and quarterly envelopes are recorded after the row is handled, so a row
                // never becomes its own parent and later monthly or quarterly rows pick up the
                // nearest preceding parent.
                if (envelope.TenorType == RowTenorType.Annual)
                {
                    annualParent = envelope;
                }
                else if (envelope.TenorType == RowTenorType.Quarterly)
                {
                    quarterlyParent = envelope;
                }
            });

            _log.Info("Tenor Rows Added");

            return tenorPriceRowEnvelopes;
        }

        private static SortedList<int, PriceCurveDetails> GetDetailsByColumnOrder(IEnumerable<ILivePriceStreamService> livePriceStreams,
                                                                                  IEnumerable<IManualPriceStreamService> manualPriceStreams,
                                                                                  List<LinkedCurve> columnOrder)
        {
            var sortedDetails = new SortedList<int, PriceCurveDetails>();
            // ToDictionary throws if two live streams, or two manual streams, report the same
            // LinkedCurve.
            var liveDetailsLookup = livePriceStreams.Select(l => l.GetDetails()).ToDictionary(d => d.LinkedCurve);
            var manualDetailsLookup = manualPriceStreams.Select(l => l.GetDetails()).ToDictionary(d => d.LinkedCurve);

            var index = 0;
            columnOrder.ForEach(id =>
            {
                // A curve found among the live streams wins over a manual stream with the same id.
                // An id found in neither throws KeyNotFoundException from the manual lookup.
                if (liveDetailsLookup.TryGetValue(id, out PriceCurveDetails liveCurveDetails))
                {
                    sortedDetails.Add(index++, liveCurveDetails);
                }
                else
                {
                    PriceCurveDetails manualCurveDetails = manualDetailsLookup[id];
                    sortedDetails.Add(index++, manualCurveDetails);
                }
            });

            return sortedDetails;
        }

        /// <summary>
        /// Remove Price cell 
        /// </summary>
        private static void RemoveRedundantPriceCurveColumns(IEnumerable<TenorPriceRowViewModel> grid, ICollection<LinkedCurve> linkedCurves)
        {
            foreach (TenorPriceRowViewModel item in grid)
            {
                // The cell collection is copied first so cells can be removed while it is being
                // enumerated. Each cell is disposed before it leaves the row.
                foreach (PriceCellViewModel pc in item.PriceCells.ToArray())
                {
                    if (linkedCurves.Contains(pc.PriceCellInfo().Id) == false)
                    {
                        pc.Dispose();
                        item.PriceCells.Remove(pc);
                    }
                }
            }
        }

        /// <summary>
        /// Compare Tenors received from Service can the existing Grid Rows
        /// Flag Rows as Retain or Delete and return the list
        /// Delete Rows from Grid if no longer received from Service
        /// </summary>
        private static List<TenorPriceRowEnvelope> GetTenorPriceRowEnvelopesWithDeletions(IEnumerable<TenorPriceRowViewModel> grid, IReadOnlyCollection<TenorEnvelope> tenors)
        {
            var tenorPriceRowEnvelopes = new List<TenorPriceRowEnvelope>();

            foreach (TenorPriceRowViewModel tenorPriceRow in grid)
            {
                // Rows are matched to incoming tenors on TenorValue only. Nothing is removed here;
                // rows are just flagged, and each row scans the full tenor list.
                if (tenors.Any(t => t.TenorValue == tenorPriceRow.TenorValue))
                {
                    tenorPriceRowEnvelopes.Add(new TenorPriceRowEnvelope(tenorPriceRow, RowRefreshStatus.Retain));
                    continue;
                }

                tenorPriceRowEnvelopes.Add(new TenorPriceRowEnvelope(tenorPriceRow, RowRefreshStatus.Delete));
            }

            return tenorPriceRowEnvelopes;
        }

        private PriceCellViewModel CreatePriceCell(TenorEnvelope tenorEnvelope, PriceCurveDetails details)
        {
            // Any curve type other than Manual gets a live cell. Both branches pass the curve id
            // and its display precision.
            if (details.PriceCurveType != PriceCurveType.Manual)
            {
                return _priceCellProvider.CreatePriceCell(tenorEnvelope, details.LinkedCurve, details.Precision);
            }

            return _priceCellProvider.CreateManualPriceCell(tenorEnvelope, details.LinkedCurve, details.Precision);
        }

        /// <summary>
        /// Create a new Row and add it to the grid
        /// </summary>
        /// <returns>New Row created and added to Grid</returns>
        private static TenorPriceRowViewModel AddTenorRow(IList<TenorPriceRowEnvelope> grid, TenorEnvelope envelope, TenorEnvelope annualParent, TenorEnvelope quarterlyParent)
        {
            var tenorPriceRow = GetNewTenorPriceRowViewModel(envelope, annualParent, quarterlyParent);
            // The new row goes straight after the last envelope with a smaller TenorValue,
            // whatever its status. For example, with values 10, 20 and 30, a new 25 lands at index
            // 2. If no row is smaller, including when the grid is empty, it goes first.
            TenorPriceRowEnvelope lastRowBeforeAdditionalTenor = grid.LastOrDefault(row => row.TenorPriceRow.TenorValue < tenorPriceRow.TenorValue);

            if (lastRowBeforeAdditionalTenor != null)
            {
                var indexOfLastRowBeforeAdditionalRow = grid.IndexOf(lastRowBeforeAdditionalTenor);
                grid.Insert(indexOfLastRowBeforeAdditionalRow + 1, new TenorPriceRowEnvelope(tenorPriceRow, RowRefreshStatus.Add));
            }
            else
            {
                grid.Insert(0, new TenorPriceRowEnvelope(tenorPriceRow, RowRefreshStatus.Add));
            }

            return tenorPriceRow;
        }

        private List<TenorEnvelope> GetTenorRangeSequence(IReadOnlyCollection<ILivePriceStreamService> liveStreams, IReadOnlyCollection<IManualPriceStreamService> manualStreams)
        {
            // Without any stream there is nothing to build, so an empty sequence is returned
            // before the business date is read.
            if (liveStreams.Count == 0 && manualStreams.Count == 0)
            {
                return new List<TenorEnvelope>();
            }

            var now = _currentBusinessDateProvider.CurrentDate;
            // The cutoff is the calendar year after the current business date. If today falls in
            // year Y, Y+1 is passed to the generator.
            var maxYearCutoff = now.AddYears(1).Year;
            IEnumerable<MonthlyTenor> tenorsFromPriceCurves = liveStreams.Where(l => l.PriceCurveSnapshot?.MonthlyPrices is not null).SelectMany(l => l.PriceCurveSnapshot.MonthlyPrices.Tenors).Distinct();
            IEnumerable<MonthlyTenor> tenorsFromManualCurves = manualStreams.Where(m => m.ManualCurveSnapshot?.Overrides is not null).SelectMany(m => m.ManualCurveSnapshot.Overrides).Select(t => t.Tenor).Distinct();
            // Each source is de-duplicated on its own, so the combined array can repeat tenors.
            // That only affects Min and Max, which are unaffected by duplicates.
            MonthlyTenor[] tenors = tenorsFromPriceCurves.Concat(tenorsFromManualCurves).ToArray();

            if (tenors.Length == 0)
            {
                return new List<TenorEnvelope>();
            }

            var nowTenor = new MonthlyTenor(now);
            var minTenor = tenors.Min();
            // The sequence starts at whichever is earlier, the current month or the earliest tenor
            // in the data. It therefore always covers the current month even if all prices lie in
            // the future.
            var tenorStart = MinTenor(nowTenor, minTenor);
            var tenorEnd = tenors.Max();

            _log.Info($"Generating Tenor Sequence with {tenorStart}, {tenorEnd}, {maxYearCutoff}");

            return _tenorTreeGenerator.GetTenorSequence(tenorStart, tenorEnd, maxYearCutoff);
        }

        private static MonthlyTenor MinTenor(MonthlyTenor x, MonthlyTenor y)
        {
            // Tenors are ordered by their integer form. On a tie the second argument, the earliest
            // data tenor, is returned.
            if (x.ConvertToInt() < y.ConvertToInt())
            {
                return x;
            }

            return y;
        }

        private static TenorPriceRowViewModel GetNewTenorPriceRowViewModel(TenorEnvelope envelope, TenorEnvelope annualEnvelope, TenorEnvelope quarterlyEnvelope)
        {
            switch (envelope.TenorType)
            {
                // A monthly row prefers the latest quarterly parent, falls back to the latest
                // annual one, and otherwise has no parent.
                case RowTenorType.Monthly:
                    {
                        if (quarterlyEnvelope is not null)
                        {
                            return new TenorPriceRowViewModel(envelope, quarterlyEnvelope);
                        }

                        return annualEnvelope is not null ? new TenorPriceRowViewModel(envelope, annualEnvelope) : new TenorPriceRowViewModel(envelope);
                    }

                case RowTenorType.Quarterly:
                    {
                        return annualEnvelope is not null ? new TenorPriceRowViewModel(envelope, annualEnvelope) : new TenorPriceRowViewModel(envelope);
                    }

                // Annual rows and any other tenor type are created without a parent.
                default:
                    {
                        return new TenorPriceRowViewModel(envelope);
                    }
            }
        }
    }
}
