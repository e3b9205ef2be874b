/*
 * Disposable service that refreshes band header alignment from settings. It takes the grid display
 * settings view model, the price band header infos, a page number and the dashboard price grid
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IBandHeaderAlignmentService : IDisposable
{
    void RefreshFromSettings(
        GridDisplaySettingsViewModel gridDisplay,
        IEnumerable<IPriceBandHeaderInfo> priceBandHeaderInfos,
        int pageNumber,
        DashboardPriceGridSettings priceGridSettings);
}
