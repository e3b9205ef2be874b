/*
 * Contract that applies a list of selected daily price rows against the full list of grid rows.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Commands;

public interface ISetSelectedRowsService
{
    void SetSelectedRows(IList<DailyPriceRowViewModel> grid, IList<DailyPriceRowViewModel> selectedRows);
}
