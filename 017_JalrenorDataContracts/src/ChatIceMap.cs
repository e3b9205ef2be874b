namespace Jalrenor.DataContracts;

/// <summary>Maps a chat market to a price curve; chat prices are usable while the map is Active.</summary>
public class ChatIceMap
{
    public int Id { get; init; }
    public int? PriceCurveDefinitionId { get; init; }
    public EntityStatus Status { get; init; }
}
