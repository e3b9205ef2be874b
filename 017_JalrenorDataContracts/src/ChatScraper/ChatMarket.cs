namespace Jalrenor.DataContracts.ChatScraper;

/// <summary>A market name as it appears in chat.</summary>
public class ChatMarket : IIdentifiable
{
    public int Id { get; init; }
    public string Market { get; init; } = "";
}
