/*
 * Turns a worksheet's price-cell bindings into settings: each cell point becomes a binding list of
 * curve and tenor pairs, and the lists are sorted by column and then by row, so the output order
 * doesn't depend on the dictionary's order.
 */
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class WorksheetSettingsFactory : IWorksheetSettingsFactory
{
    public WorksheetSettings CreateWorksheetSettings(int worksheetId, Dictionary<CellPoint, IList<TenorPriceCell>> priceCellRanges)
    {
        // For example, cells (1,5), (0,9) and (1,2) come out as (0,9), (1,2), (1,5).
        var bindingLists = priceCellRanges.Select(CreateWorksheetBindingList)
            .OrderBy(b => b.ColumnIndex)
            .ThenBy(b => b.RowIndex)
            .ToList();

        return new WorksheetSettings
        {
            WorksheetId = worksheetId,
            WorksheetBindingListCollection = bindingLists,
        };

    }

    private static WorksheetBindingList CreateWorksheetBindingList(KeyValuePair<CellPoint, IList<TenorPriceCell>> kvp)
    {
        // Items keep the order of the cell's own list.
        var bindingListItems = kvp.Value.Select(pc => new BindingListItemSetting
        {
            CurveId = pc.CurveId,
            Tenor = pc.Tenor,
        }).ToList();

        return new WorksheetBindingList
        {
            ColumnIndex = kvp.Key.ColumnIndex,
            RowIndex = kvp.Key.RowIndex,
            BindingListItems = bindingListItems
        };
    }
}
