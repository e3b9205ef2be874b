using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Exceptions;

/// <summary>
/// Carries the pricing failures the server reported for a rejected update. It travels as the
/// inner exception of the update error.
/// </summary>
public class PricingFailuresException : Exception
{
    public PricingFailuresException(IList<PricingFailure> pricingFailures)
        : base("Pricing failures")
    {
        PricingFailures = pricingFailures;
    }

    public IList<PricingFailure> PricingFailures { get; }
}
