/*
 * Month-end roll states; CanMonthEndRoll allows a start from NotStarted, Reset or a failed state.
 */
namespace Jalrenor.DataContracts;

public enum RollStatus
{
    NotStarted,
    RollTriggered,
    ManualRolling,
    AutoRoll,
    Complete,
    RollFailed,
    ManualRollFailed,
    AutoRollFailed,
    Reset
}
