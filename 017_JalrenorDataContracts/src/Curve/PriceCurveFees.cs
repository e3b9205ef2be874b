/*
 * Immutable fees for one price curve definition: internal and external platform fees, an internal
 * service fee, a brokerage fee and a clearing fee, each a double stored as given with no range
 * check.
 */
namespace Jalrenor.DataContracts.Curve;

public class PriceCurveFees
{
    public PriceCurveFees(int priceCurveDefinitionId, double internalPlatformFee, double externalPlatformFee, double internalServiceFee, double brokerageFee, double clearingFee)
    {
        PriceCurveDefinitionId = priceCurveDefinitionId;
        InternalPlatformFee = internalPlatformFee;
        ExternalPlatformFee = externalPlatformFee;
        InternalServiceFee = internalServiceFee;
        BrokerageFee = brokerageFee;
        ClearingFee = clearingFee;
    }

    public int PriceCurveDefinitionId { get; }
    public double InternalPlatformFee { get; }
    public double ExternalPlatformFee { get; }
    public double InternalServiceFee { get; }
    public double BrokerageFee { get; }
    public double ClearingFee { get; }
}
