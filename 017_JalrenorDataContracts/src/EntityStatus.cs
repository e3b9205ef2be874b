/*
 * Entity lifecycle states; IsPending treats PendingNew, PendingUpdate and DeleteDraft as drafts.
 */
namespace Jalrenor.DataContracts;

public enum EntityStatus
{
    Undefined,
    Active,
    Changed,
    Unchanged,
    Deleted,
    PendingNew,
    PendingUpdate,
    DeleteDraft
}
