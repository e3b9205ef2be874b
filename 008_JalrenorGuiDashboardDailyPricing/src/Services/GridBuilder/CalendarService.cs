/*
 * Marks daily price rows as business or non-business days and counts calendar days spanned by a
 * number of business days. Weekends are always excluded. Holidays are excluded only once the first
 * non-null calendar list from the curve control service has arrived and contains the calendar with
 * the UkCalendarId Id. Before that, only weekends count as non-business days.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.Extensions;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using System.Linq;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;
internal sealed class CalendarService : ICalendarService, IDisposable
{
    private const int UkCalendarId = 18;
    private readonly IDisposable _disposable;
    private Calendar _ukCalendar;
    private bool _disposed;

    public CalendarService(ICurveControlService curveControlService)
    {
        // Only the first non-null emission is handled, so a later list is ignored even if the
        // first one lacked the wanted calendar.
        _disposable = curveControlService.Calendars
            .Where(calendars => calendars != null)
            .Take(1)
            .Subscribe(OnCalendars);
        // The subscription is set up first so that an emission caused by this request reaches
        // OnCalendars.
        curveControlService.SubscribeCalendars();
    }

    [ExcludeFromCodeCoverage]
    ~CalendarService()
    {
        Dispose(false);
    }

    public void ApplyBusinessDays(IList<DailyPriceRowViewModel> priceRows)
    {
        var weekDays = priceRows.Where(row => row.RowTenorType == RowTenorType.DailyTenor).ToList();
        foreach (var dailyPrice in weekDays)
        {
            var isWeekDay = IsWeekDay(dailyPrice.DailyTenor.Date);
            dailyPrice.SetIsBusinessDay(isWeekDay);
        }

        if (_ukCalendar == null)
            return;
        // Daily rows must have distinct dates, since ToDictionary throws on a repeated key;
        // holidays match only on exact DateTime equality, time part included.
        var priceLookup = weekDays.ToDictionary(dailyPrice => dailyPrice.DailyTenor.Date);
        _ukCalendar.Holidays.ForEach(holiday =>
        {
            if (!priceLookup.TryGetValue(holiday, out var dailyPrice))
            {
                return;
            }

            dailyPrice.SetIsBusinessDay(false);
        });
    }

    /// <summary>
    /// Walks forward from startDate until priceCount business days are seen, counting every day
    /// passed. Example: a Friday start with priceCount 2 counts Friday, skips Saturday and Sunday,
    /// counts Monday, and returns 4; priceCount 0 returns 0.
    /// </summary>
    public int GetDayCountIncludingNonBusinessDays(DateTime startDate, int priceCount)
    {
        var day = 0;
        var count = 0;
        var date = startDate;
        while (count < priceCount)
        {
            if (IsWeekDay(date) && (_ukCalendar == null || !_ukCalendar.Holidays.Contains(date)))
                count++;
            date = date.AddDays(1);
            day++;
        }
        return day;
    }
    
    private void OnCalendars(IEnumerable<Calendar> calendars)
    {
        var calendar = calendars.FirstOrDefault(cal => cal.Id == UkCalendarId);
        if (calendar != null)
        {
            _ukCalendar = calendar;
        }
    }

    private static bool IsWeekDay(DateTime date)
    {
        return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer path only sets the flag, because the subscription is released only on an
    /// explicit Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
