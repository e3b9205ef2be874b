/*
 * Walks up from a selected tenor node through its parents, matched by identifier, and collects
 * each parent's key.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Grid;

internal sealed class TenorTreeNodeExpansionService : ITenorTreeNodeExpansionService
{
    public IList<string> GetTenorNodeExpansionKeys(ITenorNode[] nodes, ITenorNode selected)
    {
        var keys = new List<string>();
        // A null selection gives an empty list.
        var parent = selected == null ? null : Parent(nodes, selected);
        while (parent != null)
        {
            keys.Add(parent.TenorIdentifier);
            parent = Parent(nodes, parent);
        }

        return keys;
    }

    /// <summary>
    /// Linear search for the first node with the matching identifier. A node whose parent is not in
    /// the array ends the walk. Example: month M under quarter Q, and Q under year Y, which has no
    /// parent, gives [Q, Y].
    /// </summary>
    private static ITenorNode Parent(ITenorNode[] nodes, ITenorNode node) =>
        nodes.FirstOrDefault(n => n.TenorIdentifier == node.ParentTenorIdentifier);
}
