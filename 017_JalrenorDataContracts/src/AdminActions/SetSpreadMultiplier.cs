/*
 * Immutable request setting the spread multiplier, a double, for one user Id.
 */
namespace Jalrenor.DataContracts.AdminActions;

public class SetSpreadMultiplier
{
    public SetSpreadMultiplier(int userId, double spreadMultiplier)
    {
        UserId = userId;
        SpreadMultiplier = spreadMultiplier;
    }

    public int UserId { get; }
    public double SpreadMultiplier { get; }
}
