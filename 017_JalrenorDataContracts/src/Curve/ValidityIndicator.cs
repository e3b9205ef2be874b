namespace Jalrenor.DataContracts.Curve;

/// <summary>How current a live curve's prices are (shown as the band's RAG colour).</summary>
public enum ValidityIndicator
{
    Valid,
    Warning,
    Stale
}
