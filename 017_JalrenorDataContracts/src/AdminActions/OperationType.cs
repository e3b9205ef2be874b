/*
 * Whether an admin action creates a definition or updates an existing one.
 */
namespace Jalrenor.DataContracts.AdminActions;

public enum OperationType
{
    Create,
    Update
}
