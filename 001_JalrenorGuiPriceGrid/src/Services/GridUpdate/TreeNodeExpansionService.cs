/*
 * Lists the identifiers of a row's ancestors, nearest first. It repeatedly finds the row whose
 * TenorIdentifier equals the current row's ParentTenor. For example, C under B under A gives [B,
 * A].
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal class TreeNodeExpansionService : ITreeNodeExpansionService
    {
        public IList<string> GetNodeExpansionKeys(IList<TenorPriceRowViewModel> tenorPriceRows, TenorPriceRowViewModel selectedRow)
        {
            List<string> keys = new List<string>();
            var parent = GetParentNode(tenorPriceRows, selectedRow);
            while (parent is not null)
            {
                keys.Add(parent.Tenor.TenorIdentifier);
                parent = GetParentNode(tenorPriceRows, parent);
            }
            return keys;
        }

        private static TenorPriceRowViewModel? GetParentNode(IEnumerable<TenorPriceRowViewModel> tenorPriceRows, TenorPriceRowViewModel selectedRow)
        {
            // The first matching row wins. The walk ends when no row matches, so the parent chain
            // must not loop.
            return tenorPriceRows.FirstOrDefault(row => row.Tenor.TenorIdentifier == selectedRow.ParentTenor);
        }
    }
}
