/*
 * Per-publisher publication settings of a price curve: publishing, trading and visibility flags,
 * whether an inactivity timeout is used, and external sourcing with its timeout. It also holds an
 * optional parent curve definition and a status. Every value except Id comes from the constructor.
 */
namespace Jalrenor.DataContracts.Curve;

/// <summary>Publication settings of a price curve for its publisher.</summary>
public class PriceCurveSetting
{
    public PriceCurveSetting(int priceCurveDefinitionId,
                             int publisherId,
                             bool isPublishable,
                             bool isTradeable,
                             bool isVisible,
                             bool useInactivityTimeout,
                             bool isExternallySourced,
                             int? externallySourcedInactivityTimeoutMinutes,
                             int? parentCurveDefinitionId = null,
                             EntityStatus status = EntityStatus.Undefined)
    {
        PriceCurveDefinitionId = priceCurveDefinitionId;
        PublisherId = publisherId;
        IsPublishable = isPublishable;
        IsTradeable = isTradeable;
        IsVisible = isVisible;
        UseInactivityTimeout = useInactivityTimeout;
        IsExternallySourced = isExternallySourced;
        ExternallySourcedInactivityTimeoutMinutes = externallySourcedInactivityTimeoutMinutes;
        ParentCurveDefinitionId = parentCurveDefinitionId;
        Status = status;
    }

    /// <summary>
    /// Id is not a constructor argument; set it with an object initializer, otherwise it stays 0.
    /// </summary>
    public int Id { get; init; }
    public int PriceCurveDefinitionId { get; }
    public int PublisherId { get; }
    public bool IsPublishable { get; }
    public bool IsTradeable { get; }
    public bool IsVisible { get; }
    public bool UseInactivityTimeout { get; }
    public bool IsExternallySourced { get; }
    public int? ExternallySourcedInactivityTimeoutMinutes { get; }
    public int? ParentCurveDefinitionId { get; }
    public EntityStatus Status { get; }
}
