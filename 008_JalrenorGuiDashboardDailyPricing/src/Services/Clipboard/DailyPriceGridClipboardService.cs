/*
 * Pastes a column of prices from the clipboard into the daily price grid, starting at the selected
 * row. TryUpdatePricesFromClipboard reads and parses the text, then counts the business-day
 * daily-tenor rows from the selection downward. If the clipboard holds more prices than that, it
 * asks the calendar and grid builder for more rows and adds them to the shared data source before
 * writing. Prices land one per business-day row in order, and null entries leave a cell unchanged.
 * Any exception is logged as a warning and reported as false, and rows added or cells set before
 * it stay in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

internal class DailyPriceGridClipboardService : IDailyPriceGridClipboardService
{
    private readonly IDailyPriceClipboardParser _clipboardParser;
    private readonly IClipboardGetTextService _clipboardGetTextService;

    private readonly ICalendarService _calendarService;
    private readonly IDailyPriceGridBuilder _gridBuilder;
    private readonly IEfpMonthItemsProvider _efpMonthItemsProvider;
    private readonly ILogger _logger;

    public DailyPriceGridClipboardService(
        IDailyPriceClipboardParser clipboardParser,
        IClipboardGetTextService clipboardGetTextService,
        ICalendarService calendarService,
        IDailyPriceGridBuilder gridBuilder,
        IEfpMonthItemsProvider efpMonthItemsProvider,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create(GetType());

        _clipboardParser = clipboardParser;
        _clipboardGetTextService = clipboardGetTextService;
        _calendarService = calendarService;
        _gridBuilder = gridBuilder;
        _efpMonthItemsProvider = efpMonthItemsProvider;
    }

    /// <summary>
    /// This is set by property injection, not the constructor, so it must be filled before a paste
    /// runs.
    /// </summary>
    [Inject]
    public IDailyPriceRowDataSourceService DataSourceService { get; set; }

    public bool TryUpdatePricesFromClipboard(DailyPriceRowViewModel selectedRow)
    {
        try
        {
            var clipboardText = _clipboardGetTextService.GetClipboardText();
            var clipboardPrices = _clipboardParser.GetPricesFromClipboardText(clipboardText);
            // This is a snapshot of the rows, and it is re-read from the data source if the grid
            // gets extended.
            var priceRows = DataSourceService.DataSource.Items().ToList();

            if (ClipboardPriceRangesExceedsPriceGridRange(
                    priceRows,
                    selectedRow,
                    clipboardPrices,
                    out var extendedRangeStartDate,
                    out var fromSelectedCount))
                priceRows = ExtendPriceGridWithClipboardPrices(priceRows, clipboardPrices, extendedRangeStartDate,
                    fromSelectedCount);

            UpdatePriceCells(priceRows, selectedRow, clipboardPrices);
        }
        catch (Exception ex)
        {
            _logger.Warn(ex.Message);
            return false;
        }

        return true;
    }

    private static bool ClipboardPriceRangesExceedsPriceGridRange(
        IEnumerable<DailyPriceRowViewModel> priceRows,
        DailyPriceRowViewModel selectedRow,
        ICollection clipboardPrices,
        out DateTime extendedRangeStartDate,
        out int fromSelectedCount)
    {
        var businessDayRows = priceRows
            .Where(row => row.RowTenorType == RowTenorType.DailyTenor && row.IsBusinessDay)
            .ToList();

        var selectedRowIndex = businessDayRows.IndexOf(selectedRow);
        // For example, with 10 business-day rows and the selection at index 7, fromSelectedCount
        // is 3, so rows 7 to 9 can take prices and a 5-price paste needs more rows.
        fromSelectedCount = businessDayRows.Count - selectedRowIndex;

        if (clipboardPrices.Count <= fromSelectedCount)
        {
            extendedRangeStartDate = DateTime.MinValue;
            return false;
        }

        // The extension starts the day after the last business-day daily row, and every row in
        // this list is already a business day.
        extendedRangeStartDate = businessDayRows.Last(row => row.IsBusinessDay).DailyTenor.Date.AddDays(1);

        return true;
    }

    private List<DailyPriceRowViewModel> ExtendPriceGridWithClipboardPrices(
        IList<DailyPriceRowViewModel> priceRows,
        ICollection clipboardPrices,
        DateTime startDate,
        int fromSelectedCount)
    {
        // Continuing the example, 5 - 3 = 2 business days are still needed, and the calendar turns
        // that into a day count that also covers non-business days, which is what the grid builder
        // receives.
        var throughDailyTenorsCount = clipboardPrices.Count - fromSelectedCount;

        var additionalDaysForClipboard =
            _calendarService.GetDayCountIncludingNonBusinessDays(startDate, throughDailyTenorsCount);

        var extendedPriceRows = _gridBuilder.GetExtendedDailyPriceRows(
            priceRows,
            _efpMonthItemsProvider.EfpMonthItemsSnapshot(),
            additionalDaysForClipboard);

        DataSourceService.DataSource.AddItems(extendedPriceRows);

        // Re-reading the whole data source returns the grid as it now stands, old rows plus new,
        // for the paste step to index into.
        return DataSourceService.DataSource.Items().ToList();
    }

    private static void UpdatePriceCells(
        IEnumerable<DailyPriceRowViewModel> priceRows,
        DailyPriceRowViewModel selectedRow,
        IEnumerable<decimal?> clipboardPrices)
    {
        var businessDayRows = priceRows
            .Where(row => row.RowTenorType == RowTenorType.DailyTenor && row.IsBusinessDay)
            .ToList();

        // The business-day list is rebuilt from the possibly extended rows, so the selection's
        // index and the extra rows line up with the clipboard prices.
        var selectedRowIndex = businessDayRows.IndexOf(selectedRow);

        foreach (var price in clipboardPrices)
        {
            var cell = businessDayRows[selectedRowIndex].ManualPriceCell;
            // A null price, from a blank clipboard line, skips this cell but still moves the index
            // on, so later prices stay aligned with their rows.
            if (price != null)
                cell.MidPrice = price;
            
            selectedRowIndex++;
        }
    }
}
