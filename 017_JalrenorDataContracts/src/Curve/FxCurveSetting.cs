/*
 * Immutable per-publisher settings of an FX curve: its spread multiplier, publishable and
 * tradeable flags and entity status. They are keyed by FX curve definition Id and publisher Id and
 * set once by the constructor.
 */
namespace Jalrenor.DataContracts.Curve;

/// <summary>Publication settings of an FX curve for its publisher.</summary>
public class FxCurveSetting
{
    public FxCurveSetting(int fxCurveDefinitionId, int publisherId, double spreadMultiplier, bool isPublishable, bool isTradeable, EntityStatus status)
    {
        FxCurveDefinitionId = fxCurveDefinitionId;
        PublisherId = publisherId;
        // Stored as given, with no range check.
        SpreadMultiplier = spreadMultiplier;
        IsPublishable = isPublishable;
        IsTradeable = isTradeable;
        Status = status;
    }

    public int FxCurveDefinitionId { get; }
    public int PublisherId { get; }
    public double SpreadMultiplier { get; }
    public bool IsPublishable { get; }
    public bool IsTradeable { get; }
    public EntityStatus Status { get; }
}
