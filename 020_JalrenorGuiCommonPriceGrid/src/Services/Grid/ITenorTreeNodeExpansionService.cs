using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Grid;

public interface ITenorTreeNodeExpansionService
{
    /// <summary>
    /// The keys of the rows above <paramref name="selected"/>, nearest parent first, so the tree
    /// can be expanded down to it.
    /// </summary>
    IList<string> GetTenorNodeExpansionKeys(ITenorNode[] nodes, ITenorNode selected);
}
