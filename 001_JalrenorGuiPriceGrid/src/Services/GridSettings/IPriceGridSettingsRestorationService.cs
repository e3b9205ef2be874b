/*
 * Restores three kinds of saved state from the dashboard price grid settings. Highlighted prices
 * and column widths go onto column infos, with a default width passed for the width case, and band
 * indices go onto price band header infos.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceGridSettingsRestorationService
{
    void RestoreHighlightedPrices(
        IList<ColumnInfo> columnInfos,
        DashboardPriceGridSettings priceGridSettings);

    void RestoreColumnWidths(
        IList<ColumnInfo> columnInfos, 
        DashboardPriceGridSettings priceGridSettings,
        int defaultWidth);

    void RestoreBandIndices(
        IList<IPriceBandHeaderInfo> bandInfos,
        DashboardPriceGridSettings priceGridSettings);
}
