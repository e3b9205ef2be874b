namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// A row of a tenor tree: its own key and the key of the row it sits under.
/// </summary>
public interface ITenorNode
{
    string TenorIdentifier { get; }

    string ParentTenorIdentifier { get; }
}
