namespace Jalrenor.DataContracts;

/// <summary>Where an externally sourced curve gets its prices.</summary>
public enum ExternalSource
{
    ChatScraper
}
