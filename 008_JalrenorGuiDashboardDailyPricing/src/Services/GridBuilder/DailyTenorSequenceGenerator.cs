/*
 * Lists tenors from start to end date inclusive, one daily tenor per day. A weekly tenor comes
 * before each Monday and, if requested, before the start date. The list is empty when start is
 * after end.
 */
using Jalrenor.DataContracts;
using System;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal class DailyTenorSequenceGenerator : IDailyTenorSequenceGenerator
{
    public List<ITenor> GetTenorSequence(DateTime startDate, DateTime endDate, bool startWithWeeklyTenor)
    {
        var tenors = new List<ITenor>();

        for (var date = startDate; date <= endDate; date = date.AddDays(1))
        {
            // && binds tighter than ||, so a Monday start with the flag set still adds only one
            // weekly.
            if (date == startDate && startWithWeeklyTenor ||
                date.DayOfWeek == DayOfWeek.Monday)
            {
                tenors.Add(new WeeklyTenor(date));
            }

            tenors.Add(new DailyTenor(date));
        }

        return tenors;
    }
}
