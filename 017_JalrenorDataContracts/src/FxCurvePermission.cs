/*
 * Read-only pairing of an FX curve definition id with an update right;
 * UserExtensions.IsFxPublisher checks CanUpdate.
 */
namespace Jalrenor.DataContracts;

public class FxCurvePermission
{
    public FxCurvePermission(int fxCurveDefinitionId, bool canUpdate)
    {
        FxCurveDefinitionId = fxCurveDefinitionId;
        CanUpdate = canUpdate;
    }

    public int FxCurveDefinitionId { get; }
    public bool CanUpdate { get; }
}
