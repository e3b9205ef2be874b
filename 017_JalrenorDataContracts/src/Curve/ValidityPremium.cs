namespace Jalrenor.DataContracts.Curve;

/// <summary>Margins that apply from a quote validity (in seconds) upwards.</summary>
public class ValidityPremium
{
    public ValidityPremium(int thresholdInSeconds, double bidMargin, double askMargin)
    {
        ThresholdInSeconds = thresholdInSeconds;
        BidMargin = bidMargin;
        AskMargin = askMargin;
    }

    public int ThresholdInSeconds { get; }
    public double BidMargin { get; }
    public double AskMargin { get; }
}
