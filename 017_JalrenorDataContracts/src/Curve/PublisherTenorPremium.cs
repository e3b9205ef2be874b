/*
 * Record of one publisher's tenor premiums on a price curve, with the premiums copied into a list
 * at construction.
 */
namespace Jalrenor.DataContracts.Curve;

/// <summary>A publisher's tenor premiums on one price curve.</summary>
public record PublisherTenorPremium
{
    public PublisherTenorPremium(int id, int priceCurveId, int publisherId, IEnumerable<TenorPremium> tenorPremiums, EntityStatus status = EntityStatus.Active)
    {
        Id = id;
        PriceCurveId = priceCurveId;
        PublisherId = publisherId;
        // Record equality compares this list by reference, so two instances built from the same
        // premiums are not equal; Status defaults to Active.
        TenorPremiums = tenorPremiums.ToList();
        Status = status;
    }

    public int Id { get; init; }
    public int PriceCurveId { get; init; }
    public int PublisherId { get; init; }
    public List<TenorPremium> TenorPremiums { get; init; }
    public EntityStatus Status { get; init; }
}
