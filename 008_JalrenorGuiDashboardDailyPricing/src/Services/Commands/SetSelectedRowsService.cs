/*
 * Sets selection on daily price rows. Every grid row is cleared first and then each row in
 * selectedRows is set, so this order decides the result. Each row's selection goes to its EFP
 * narrative, its tenor premium and both of its margin cells.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Commands;

internal class SetSelectedRowsService : ISetSelectedRowsService
{
    public void SetSelectedRows(IList<DailyPriceRowViewModel> grid, IList<DailyPriceRowViewModel> selectedRows)
    {
        foreach (var gridRow in grid)
        {
            SetIsSelected(gridRow, false);
        }

        foreach (var selectedRow in selectedRows)
        {
            SetIsSelected(selectedRow, true);
        }
    }

    private static void SetIsSelected(DailyPriceRowViewModel row, bool isSelected)
    {
        row.EfpNarrative.IsSelected = isSelected;
        row.TenorPremium.IsSelected = isSelected;
        row.TenorPremium.BidMargin.IsSelected = isSelected;
        row.TenorPremium.AskMargin.IsSelected = isSelected;
        // ManualPriceCell is not included here as the users should not be able to select manual price cells
    }
}
