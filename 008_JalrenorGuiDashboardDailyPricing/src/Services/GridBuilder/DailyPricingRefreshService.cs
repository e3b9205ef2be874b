/*
 * Builds a fresh daily pricing grid of rows and band headers. The mandatory end date is the
 * current date plus mandatoryDays. The end-date calculator takes that date, together with the
 * definition, premiums and streams, to give the curve end date. Rows are built from the current
 * date to that end date for the linked curves of all streams. The curve group comes from the
 * stream whose linked curve id matches the definition; First throws if none matches. Bands use a
 * fixed-prompt linked curve for the definition.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal sealed class DailyPriceGridRefreshService : IDailyPriceGridRefreshService
{
    [Inject]
    public IDailyPriceGridBuilder DailyPriceGridBuilder { get; set; } = null!;

    [Inject]
    public IBandBuilder BandBuilder { get; set; } = null!;

    [Inject]
    public IDailyPriceGridEndDateCalculator DailyPriceGridEndDateCalculator { get; set; } = null!;

    public DailyPriceGridRefreshArgs GetDailyPriceGrid(
        int mandatoryDays,
        ManualCurveDefinition<DailyTenor> dailyCurveDefinition,
        DataContracts.Curve.PublisherTenorPremium publisherTenorPremium,
        IList<ILivePriceStreamService> livePriceStreams,
        IDispatcherExecutionService dispatcher,
        DateTime currentDate)
    {
        var mandatoryEndDate = currentDate.AddDays(mandatoryDays);

        var curveEndDate = DailyPriceGridEndDateCalculator.GetCurveEndDate(
            dailyCurveDefinition,
            publisherTenorPremium,
            livePriceStreams,
            mandatoryEndDate);

        var linkedCurves = livePriceStreams.Select(s => s.GetDetails().LinkedCurve).ToArray();

        var dailyPriceRows = DailyPriceGridBuilder.GetDailyPriceRows(linkedCurves, currentDate, curveEndDate, mandatoryEndDate);

        var curveGroup = livePriceStreams
            .Select(stream => stream.GetDetails())
            .First(details => details.LinkedCurve.Id == dailyCurveDefinition.Id)
            .CurveGroup;

        var bandInfo = new BandInfoDetails
        {
            LinkedCurve = new LinkedCurve(dailyCurveDefinition.Id, PriceCurveDefinitionType.FixedPrompt),
            CurveGroup = curveGroup,
            Name = dailyCurveDefinition.Name,
            DailyCurveDefinition = dailyCurveDefinition,
            PublisherTenorPremium = publisherTenorPremium
        };

        var bands = BandBuilder.CreateBands(
            bandInfo,
            livePriceStreams,
            dispatcher
        );

        return new DailyPriceGridRefreshArgs
        {
            DailyPriceRows = dailyPriceRows,
            Bands = bands
        };
    }
}

/// <summary>
/// Init-only result pair; the null! defaults mean whoever creates it must set both.
/// </summary>
public class DailyPriceGridRefreshArgs
{
    public List<DailyPriceRowViewModel> DailyPriceRows { get; init; } = null!;
    public List<BandHeader> Bands { get; init; } = null!;
}
