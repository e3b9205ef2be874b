/*
 * Carries an immutable ownership request. It holds the curve's id and kind, its current publisher
 * id, and the publishing flags the caller asks for. Every value is set once in the constructor and
 * is exposed read-only.
 */
namespace Jalrenor.DataContracts.AdminActions;

/// <summary>Makes the caller the publisher of a curve, with the given publishing controls.</summary>
public class AssumeCurveOwnership
{
    public AssumeCurveOwnership(ActionTargetType targetType,
                                int curveId,
                                int currentPublisherId,
                                bool inheritMargins,
                                bool isPublishable,
                                bool isTradeable,
                                bool isExternallySourced,
                                bool isVisible,
                                int? externallySourcedInactivityTimeoutMinutes)
    {
        TargetType = targetType;
        CurveId = curveId;
        CurrentPublisherId = currentPublisherId;
        InheritMargins = inheritMargins;
        IsPublishable = isPublishable;
        IsTradeable = isTradeable;
        IsExternallySourced = isExternallySourced;
        IsVisible = isVisible;
        // Nullable: null gives no timeout, and any value is a count of minutes.
        ExternallySourcedInactivityTimeoutMinutes = externallySourcedInactivityTimeoutMinutes;
    }

    /// <summary>
    /// Says whether CurveId names a price curve or an FX curve.
    /// </summary>
    public ActionTargetType TargetType { get; }
    public int CurveId { get; }
    public int CurrentPublisherId { get; }
    public bool InheritMargins { get; }
    public bool IsPublishable { get; }
    public bool IsTradeable { get; }
    public bool IsExternallySourced { get; }
    public bool IsVisible { get; }
    public int? ExternallySourcedInactivityTimeoutMinutes { get; }
}
