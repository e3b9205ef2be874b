namespace Jalrenor.Gui.Common.Exceptions;

/// <summary>
/// Pricing failures turned into one display line each; the error dialogs list them.
/// </summary>
public class PricingFailuresMessagesException : Exception
{
    public PricingFailuresMessagesException(List<string> pricingFailures)
        : base(string.Join(Environment.NewLine, pricingFailures))
    {
        PricingFailures = pricingFailures;
    }

    public IList<string> PricingFailures { get; }
}
