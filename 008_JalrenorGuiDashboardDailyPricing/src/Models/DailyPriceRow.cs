/*
 * One day's pricing data. It keeps server values and manual overrides side by side for the mid
 * price, EFP month and EFP value, and null marks a missing value from that source.
 */
using System;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Models
{
    public class DailyPriceRow
    {
        public DateTime Date { get; set; }
        public decimal? MidPriceServer { get; set; }
        public bool IsMandatory { get; set; }
        public decimal? MidPriceManual { get; set; }
        public MonthlyTenor? EfpMonthServer { get; set; }
        public MonthlyTenor? EfpMonthManual { get; set; }
        public decimal? EfpValueServer { get; set; }
        public decimal? EfpValueManual { get; set; }
    }
}
