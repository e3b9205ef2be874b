using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services;

public interface IPricingFailureParser
{
    /// <summary>
    /// One display line per failure, naming the curves through the lookup. False when there is
    /// nothing to show.
    /// </summary>
    bool TryParsePricingFailures(IReadOnlyDictionary<int, string> curveNameLookup, IList<PricingFailure> pricingFailures, out IEnumerable<string> messages);
}
