namespace Jalrenor.DataContracts;

/// <summary>A tenor the user takes chat prices for on a curve. Tenor holds the tenor's Key.</summary>
public class UserChatTenorSelection
{
    public UserChatTenorSelection(int userId, int priceCurveDefinitionId, ITenor tenor)
        : this(userId, priceCurveDefinitionId, tenor.Key)
    {
    }

    public UserChatTenorSelection(int userId, int priceCurveDefinitionId, string tenor)
    {
        UserId = userId;
        PriceCurveDefinitionId = priceCurveDefinitionId;
        Tenor = tenor;
    }

    public int UserId { get; }
    public int PriceCurveDefinitionId { get; }
    public string Tenor { get; }
}
