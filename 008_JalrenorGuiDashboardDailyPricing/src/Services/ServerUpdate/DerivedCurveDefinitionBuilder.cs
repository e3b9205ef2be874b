/*
 * Converts the manual price rows of the grid into a derived curve definition for the server. Only
 * daily-tenor rows that have a manual mid price produce a curve point, and each point gets an EFP
 * narrative entry at the same position, possibly null. The metadata of the input definition is
 * copied unchanged, only its points and narratives are replaced, and the result is marked active.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate
{
    internal class DerivedCurveDefinitionBuilder : IDerivedCurveDefinitionBuilder
    {
        public DerivedCurveDefinition GetDailyCurveDefinition(ManualCurveDefinition<DailyTenor> curveDefinition,
                                                              IList<DailyPriceRowViewModel>    priceRows)
        {
            var curvePoints = new List<CurvePoint<DailyTenor>>();
            var efpNarratives = new List<EfpNarrative<DailyTenor>>();
            // Rows of other tenor types, and rows whose mid price is null, add neither a point nor
            // a narrative, so the two lists keep equal length.
            foreach (var priceRow in priceRows.Where(row => row.RowTenorType == RowTenorType.DailyTenor))
            {
                var midPoint = priceRow.ManualPriceCell.MidPrice;
                if (midPoint != null)
                {
                    curvePoints.Add(new CurvePoint<DailyTenor>(priceRow.DailyTenor, (double) midPoint.Value));
                    if (priceRow.EfpNarrative.EfpMonthItem != null)
                    {
                        efpNarratives.Add(new EfpNarrative<DailyTenor>(priceRow.DailyTenor, priceRow.EfpNarrative.EfpMonthItem.Tenor,  priceRow.EfpNarrative.EfpValue == null ? null : (double) priceRow.EfpNarrative.EfpValue));
                    }
                    else
                    {
                        // A null entry keeps each narrative at the same index as its curve point
                        // when only some rows have an EFP month.
                        efpNarratives.Add(null);
                    }
                }
            }
            // When no row has an EFP month the list of nulls is emptied: three priced rows without
            // EFP give [null, null, null], which is sent as an empty list, while one EFP among
            // three keeps all three entries.
            if (efpNarratives.TrueForAll(efp => efp == null))
            {
                efpNarratives.Clear();
            }
            return new DerivedCurveDefinition(
                new DerivedCurveDefinition<DailyTenor>(
                    new ManualCurveDefinition<DailyTenor>(curveDefinition.Id,
                                                                    curveDefinition.Name,
                                                                    curveDefinition.Description,
                                                                    curveDefinition.PriceCurveDefinitionId,
                                                                    curveDefinition.PublisherId,
                                                                    curvePoints,
                                                                    efpNarratives,
                                                                    curveDefinition.Timestamp,
                                                                    curveDefinition.EomRollAction,
                                                                    curveDefinition.ExternalSourceFeed,
                                                                    curveDefinition.ExternalSourceProductId,
                                                                    curveDefinition.EomRollAnchorReferenceCurve,
                                                                    curveDefinition.CalendarId)
                ),
                EntityStatus.Active);
        }
    }
}
