/*
 * Builds the ordered tenor rows of the price grid. Each month is preceded by its quarter when it
 * opens one or is the first month shown, and by its year when it is a January in or after the
 * cutoff year. Example: start Feb 2024, end May 2024, cutoff 2025 gives Q1 2024, Feb, Mar, Q2
 * 2024, Apr, May. GetNextMonthTenorSequence produces the same kind of entries for the single month
 * after a given one.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder
{
    internal class TenorTreeGenerator : ITenorTreeGenerator
    {
        public List<TenorEnvelope> GetTenorSequence(MonthlyTenor start, MonthlyTenor end, int cutoffYear)
        {
            var tenorEnvelopes = new List<TenorEnvelope>();
            var tenor = start;
            // If start is after end, the loop never runs and an empty list is returned.
            while (tenor <= end)
            {
                if (tenor.Month == 1 && tenor.Year >= cutoffYear)
                {
                    tenorEnvelopes.Add(new TenorEnvelope(new AnnualTenor(tenor.Year.ToString())));
                }
                // When start is itself a quarter's first month, IsFirstTenor short-circuits the
                // check, so only one quarter entry is added.
                if (IsFirstTenor(tenor, start, out var quarter) || IsFirstMonthInQuarter(tenor, out quarter))
                {
                    tenorEnvelopes.Add(new TenorEnvelope(new QuarterlyTenor((short) tenor.Year, quarter)));
                }
                tenorEnvelopes.Add(new TenorEnvelope(tenor));
                // The next month is built from day 1 of the current one. For example, December
                // 2024 becomes January 2025.
                var date = new DateTime(tenor.Year, tenor.Month, 1).AddMonths(1); //set day to first of the month
                tenor = new MonthlyTenor(date);
            }
            return tenorEnvelopes;
        }

        public List<TenorEnvelope> GetNextMonthTenorSequence(MonthlyTenor lastTenor)
        {
            var tenorEnvelopes = new List<TenorEnvelope>();
            var dateTime = new DateTime(lastTenor.Year, lastTenor.Month, 1).AddMonths(1);
            var tenor = new MonthlyTenor(dateTime);
            // Here any January gets its annual entry, because this method has no cutoff year.
            if (dateTime.Month == 1)
            {
                tenorEnvelopes.Add(new TenorEnvelope(new AnnualTenor(tenor.Year.ToString())));
            }
            if (IsFirstMonthInQuarter(tenor, out var quarter))
            {
                tenorEnvelopes.Add(new TenorEnvelope(new QuarterlyTenor((short)tenor.Year, quarter)));
            }
            tenorEnvelopes.Add(new TenorEnvelope(tenor));
            return tenorEnvelopes;
        }

        private static bool IsFirstTenor(MonthlyTenor tenor, MonthlyTenor start, out short quarter)
        {
            if (tenor == start)
            {
                // Maps a month to its quarter, e.g. month 5: (5 - 1) / 3 + 1 = 2.
                quarter = (short) ((tenor.Month - 1) / 3 + 1);
                return true;
            }
            quarter = 0;
            return false;
        }

        private static bool IsFirstMonthInQuarter(MonthlyTenor tenor, out short quarter)
        {
            switch (tenor.Month)
            {
                case 1:
                    quarter = 1;
                    return true;
                case 4:
                    quarter = 2;
                    return true;
                case 7:
                    quarter = 3;
                    return true;
                case 10:
                    quarter = 4;
                    return true;
                default:
                    quarter = 0;
                    return false;
            }
        }
    }
}
