namespace Jalrenor.Gui.Common.Services;

public interface ICurveDefinitionLookupService
{
    /// <summary>
    /// Price curve names by curve id, as of the latest definitions.
    /// </summary>
    IReadOnlyDictionary<int, string> CurveNameLookup { get; }
}
