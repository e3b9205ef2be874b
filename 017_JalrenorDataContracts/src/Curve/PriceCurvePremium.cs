/*
 * Groups one price curve's premiums with its fees, copying the premium sequences into lists at
 * construction.
 */
namespace Jalrenor.DataContracts.Curve;

/// <summary>Volume and validity premiums and fees of a price curve.</summary>
public class PriceCurvePremium
{
    public PriceCurvePremium(int priceCurveId, IEnumerable<VolumePremium> volume, IEnumerable<ValidityPremium> validity, PriceCurveFees fees)
    {
        PriceCurveId = priceCurveId;
        // ToList copies the sequence, so later changes to the caller's collection are not seen
        // here; a null argument throws.
        Volume = volume.ToList();
        Validity = validity.ToList();
        Fees = fees;
    }

    public int PriceCurveId { get; }
    public List<VolumePremium> Volume { get; }
    public List<ValidityPremium> Validity { get; }
    public PriceCurveFees Fees { get; }
}
