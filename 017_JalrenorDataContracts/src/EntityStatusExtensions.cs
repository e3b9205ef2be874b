namespace Jalrenor.DataContracts;

public static class EntityStatusExtensions
{
    /// <summary>True for the draft statuses that await approval.</summary>
    public static bool IsPending(this EntityStatus status)
        => status is EntityStatus.PendingNew or EntityStatus.PendingUpdate or EntityStatus.DeleteDraft;
}
