/*
 * Builds the view model rows of the daily pricing grid from a tenor sequence: weekly rows, each
 * followed by its daily rows, and every row carries one live price cell per curve.
 * GetDailyPriceRows builds the initial grid and flags rows as mandatory or extended against a
 * cutoff date. GetExtendedDailyPriceRows appends editable new rows after the last daily row. Both
 * pass the rows to the calendar service to set business days.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal class DailyPriceGridBuilder: IDailyPriceGridBuilder
{
    private const int Precision = 2;
    private readonly IDailyTenorSequenceGenerator _tenorSequenceGenerator;
    private readonly ICalendarService _calendarService;

    public DailyPriceGridBuilder(IDailyTenorSequenceGenerator tenorSequenceGenerator, ICalendarService calendarService)
    {
        _tenorSequenceGenerator = tenorSequenceGenerator;
        _calendarService = calendarService;
    }
    
    [Inject]
    public IServiceFactory<IDailyPriceRowViewModelController> RowFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<ILivePriceCellController> LivePriceCellFactory { get; set; } = null!;

    public List<DailyPriceRowViewModel> GetDailyPriceRows(IList<LinkedCurve> livePriceCurveIds, DateTime startDate, DateTime curveEndDate,
        DateTime mandatoryEndDate)
    {
        var priceRows = GetWeeklyAndDailyPriceRows(startDate, curveEndDate, true, livePriceCurveIds);
        priceRows.ForEach(row =>
        {
            // Rows dated on or before the cutoff are mandatory, and all later rows are extended;
            // weekly rows compare using their start date.
            row.Model().IsMandatory = row.Model().Date <= mandatoryEndDate;
            row.IsExtended = row.Model().Date > mandatoryEndDate;
            row.ManualPriceCell.IsTradeable = true;
            row.SetMarginPrecision(Precision);
            row.ManualPriceCell.IsValid = true;
            row.EfpNarrative.IsMonthValid = true;
            row.EfpNarrative.IsValueValid = true;
        });
        _calendarService.ApplyBusinessDays(priceRows);
        return priceRows;
    }

    /// <summary>
    /// Rows continue from the day after the last daily row for `days` days; for a last daily row on
    /// 10 January and days 5, new rows cover 11 to 15 January. With no daily row, an empty list is
    /// returned.
    /// </summary>
    public List<DailyPriceRowViewModel> GetExtendedDailyPriceRows(IList<DailyPriceRowViewModel> dailyPriceRows, IList<EfpMonthItem> efpMonthItems, int days)
    {
        var lastDailyPriceRow = dailyPriceRows.LastOrDefault(row => row.RowTenorType == RowTenorType.DailyTenor);
        if (lastDailyPriceRow == null)
        {
            return new List<DailyPriceRowViewModel>();
        }
        var startDate = lastDailyPriceRow.DailyTenor.Date.AddDays(1);
        var endDate = lastDailyPriceRow.DailyTenor.Date.AddDays(days);
        // Curve ids are read from the last row's live price cells so new rows keep the same cell
        // order, matching the LivePrices[i] binding paths of the bands.
        var curveIds = lastDailyPriceRow.LivePrices.Select(lp => lp.Info().CurveId).ToList();

        var lastWeeklyPriceRow = dailyPriceRows.LastOrDefault(row => row.RowTenorType == RowTenorType.WeeklyTenor);
        // No leading weekly tenor is requested, and daily rows that come before any new weekly
        // tenor take the last existing weekly row's identifier as parent.
        var extendedRows = GetWeeklyAndDailyPriceRows(startDate, endDate, false, curveIds, lastWeeklyPriceRow?.TenorIdentifier);
        // Business days are applied before the loop because ShowIsTradeable copies IsBusinessDay.
        _calendarService.ApplyBusinessDays(extendedRows);
        extendedRows.ForEach(row =>
        {
            row.IsNewRow = true;
            row.IsExtended = true;
            row.IsPublisherEditor = true;
            row.ShowIsTradeable = row.IsBusinessDay;
            row.ManualPriceCell.IsTradeable = true;
            row.ManualPriceCell.IsPublisherEditor = true;
            row.EfpNarrative.IsPublisherEditor = true;
            row.EfpNarrative.EfpMonthItems = efpMonthItems;
            row.TenorPremium.IsCurrentUserPublisher = true;
            row.TenorPremium.BidMargin.Margin.IsEditable = true;
            row.TenorPremium.AskMargin.Margin.IsEditable = true;
            row.SetMarginPrecision(Precision);
        });
        return extendedRows;
    }
    
    private List<DailyPriceRowViewModel> GetWeeklyAndDailyPriceRows(DateTime startDate, DateTime curveEndDate, bool startWithWeeklyTenor, IList<LinkedCurve> livePriceCurveIds, string weeklyTenorId = null)
    {
        var rows = new List<DailyPriceRowViewModel>();
        var tenors = _tenorSequenceGenerator.GetTenorSequence(startDate, curveEndDate, startWithWeeklyTenor);
        var currentWeeklyTenorId = weeklyTenorId;
                        
        // Tenors are in sequence order, so each daily row takes the identifier of the most recent
        // weekly tenor as its parent; returning from the lambda skips tenors that are neither
        // weekly nor daily.
        tenors.ForEach(tenor =>
        {
            DailyPriceRowViewModel row;
            if (tenor is WeeklyTenor weeklyTenor)
            {
                currentWeeklyTenorId = weeklyTenor.ToString();
                row = GetWeeklyPriceRow(weeklyTenor);
            }
            else if (tenor is DailyTenor dailyTenor)
            {
                row = GetDailyPriceRow(dailyTenor, currentWeeklyTenorId);
            }
            else
            {
                return;
            }

            row.LivePrices = new ObservableCollection<ViewModels.LivePriceCell>();
            // Cells are created in the order of the given curve ids, one per curve, so an empty
            // list leaves each row with no live prices.
            foreach (var livePriceCurveId in livePriceCurveIds)
            {
                var livePriceCellController = LivePriceCellFactory.Create();
                var livePrice = livePriceCellController.ViewModel;
                livePrice.RowTenorType = row.RowTenorType;
                livePrice.Precision = Precision;
                livePrice.SetPriceInfo(new LivePriceInfo(tenor, livePriceCurveId));
                row.LivePrices.Add(livePrice);
            }
            
            rows.Add(row);
        });
        return rows;
    }

    private DailyPriceRowViewModel GetWeeklyPriceRow(WeeklyTenor weeklyTenor)
    {
        var rowController = RowFactory.Create();
        var row = rowController.ViewModel;
        // The manual price cell and EFP narrative are given the row's model so they work on the
        // same data as the row.
        row.ManualPriceCell.SetModel(row.Model());
        row.EfpNarrative.SetModel(row.Model());
        row.RowTenorType = RowTenorType.WeeklyTenor;
        row.IsWeeklyTenor = true;
        row.TenorIdentifier = weeklyTenor.ToString();
        // The display covers the week's Date plus four days, showing the end month only. A Date of
        // 30 January gives 3 February and shows "30-03/02".
        var to = weeklyTenor.Date.AddDays(4);
        row.TenorDisplay = $"{weeklyTenor.Date.Day:D2}-{to.Day:D2}/{to.Month:D2}";
        row.Model().Date = weeklyTenor.StartDate();
        return row;
    }

    private DailyPriceRowViewModel GetDailyPriceRow(DailyTenor dailyTenor, string parentTenorId)
    {
        var rowController = RowFactory.Create();
        var row = rowController.ViewModel;
        row.ManualPriceCell.SetModel(row.Model());
        row.EfpNarrative.SetModel(row.Model());
        row.RowTenorType = RowTenorType.DailyTenor;
        row.DailyTenor = dailyTenor;
        row.TenorIdentifier = dailyTenor.ToString();
        row.ParentTenorIdentifier = parentTenorId;
        // Uses the invariant culture so month names stay in English whatever the user's locale;
        // the 5th of January shows "05 Jan" and a two-digit year.
        row.TenorDisplay = dailyTenor.Date.ToString("dd MMM yy", CultureInfo.InvariantCulture);
        row.Model().Date = dailyTenor.Date;
        return row;
    }
}
