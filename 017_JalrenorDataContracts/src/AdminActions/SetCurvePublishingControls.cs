/*
 * Immutable request setting a curve's publishing switches: whether it publishes, trades, is
 * visible and is externally sourced, with an optional inactivity timeout in minutes. TargetType
 * says what kind of curve CurveId names.
 */
namespace Jalrenor.DataContracts.AdminActions;

public class SetCurvePublishingControls
{
    public SetCurvePublishingControls(ActionTargetType targetType,
                                      int curveId,
                                      bool isPublishable,
                                      bool isTradeable,
                                      bool isVisible,
                                      bool isExternallySourced,
                                      int? externallySourcedInactivityTimeoutMinutes)
    {
        TargetType = targetType;
        CurveId = curveId;
        IsPublishable = isPublishable;
        IsTradeable = isTradeable;
        IsVisible = isVisible;
        IsExternallySourced = isExternallySourced;
        ExternallySourcedInactivityTimeoutMinutes = externallySourcedInactivityTimeoutMinutes;
    }

    public ActionTargetType TargetType { get; }
    public int CurveId { get; }
    public bool IsPublishable { get; }
    public bool IsTradeable { get; }
    public bool IsVisible { get; }
    public bool IsExternallySourced { get; }
    /// <summary>
    /// Nullable and stored as given, whatever IsExternallySourced holds.
    /// </summary>
    public int? ExternallySourcedInactivityTimeoutMinutes { get; }
}
