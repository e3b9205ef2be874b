/*
 * Produces lists of tenor envelopes, either for a run from a start monthly tenor to an end monthly
 * tenor with a cutoff year, or for the sequence that follows a given last monthly tenor.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface ITenorTreeGenerator
{
    List<TenorEnvelope> GetTenorSequence(MonthlyTenor start, MonthlyTenor end, int cutoffYear);

    List<TenorEnvelope> GetNextMonthTenorSequence(MonthlyTenor lastTenor);
}
