namespace Jalrenor.DataContracts.Curve;

/// <summary>Margins that apply from a traded volume (in the curve's unit of measure) upwards.</summary>
public class VolumePremium
{
    public VolumePremium(int thresholdInUoM, double bidMargin, double askMargin)
    {
        ThresholdInUoM = thresholdInUoM;
        BidMargin = bidMargin;
        AskMargin = askMargin;
    }

    public int ThresholdInUoM { get; }
    public double BidMargin { get; }
    public double AskMargin { get; }
}
