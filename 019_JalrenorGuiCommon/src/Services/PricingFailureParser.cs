/*
 * Turns each pricing failure into one readable line, naming curves through a lookup from curve id
 * to name.
 */
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Lines read "&lt;curve&gt;: &lt;reason&gt; [(related: &lt;curve&gt;)] [- &lt;details&gt;]"; a curve missing from
/// the lookup shows by its id.
/// </summary>
public class PricingFailureParser : IPricingFailureParser
{
    public bool TryParsePricingFailures(IReadOnlyDictionary<int, string> curveNameLookup, IList<PricingFailure> pricingFailures, out IEnumerable<string> messages)
    {
        // ToList builds every message now, so the lookup is read at this call and not later, when
        // the caller enumerates.
        messages = pricingFailures.Select(failure => ToMessage(curveNameLookup, failure)).ToList();
        // An empty list returns false, and messages is then empty.
        return pricingFailures.Count > 0;
    }

    private static string ToMessage(IReadOnlyDictionary<int, string> curveNameLookup, PricingFailure failure)
    {
        // Example: curve 7 named Gas with reason R, related curve 9 missing from the lookup, and
        // details "stale" gives "Gas: R (related: 9) - stale". Details that are empty or
        // whitespace are left out.
        var message = $"{CurveName(curveNameLookup, failure.PriceCurveId)}: {failure.Reason}";
        if (failure.RelatedCurveId is { } relatedCurveId)
            message += $" (related: {CurveName(curveNameLookup, relatedCurveId)})";
        if (!string.IsNullOrWhiteSpace(failure.Details))
            message += $" - {failure.Details}";
        return message;
    }

    private static string CurveName(IReadOnlyDictionary<int, string> curveNameLookup, int curveId) =>
        curveNameLookup.TryGetValue(curveId, out var name) ? name : curveId.ToString();
}
