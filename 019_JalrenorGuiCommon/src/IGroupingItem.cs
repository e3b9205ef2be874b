namespace Jalrenor.Gui.Common;

/// <summary>
/// A list item that stands for a group of items (such as ALL or MINE) rather than a single one.
/// </summary>
public interface IGroupingItem
{
    bool IsGroupingItem { get; }
}
