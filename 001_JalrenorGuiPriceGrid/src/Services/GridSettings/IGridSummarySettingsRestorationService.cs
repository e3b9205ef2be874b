/*
 * Restores selected spreads and averages onto a list of column infos from the dashboard price grid
 * settings, and returns nothing.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IGridSummarySettingsRestorationService
{
    void RestoreSelectedSpreadsAndAverages(
        List<ColumnInfo> columnInfos,
        DashboardPriceGridSettings priceGridSettings);
}
