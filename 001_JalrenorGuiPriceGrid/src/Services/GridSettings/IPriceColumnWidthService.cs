/*
 * Disposable service that refreshes the columns of one page from the grid display settings view
 * model, the column infos and the dashboard price grid settings.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceColumnWidthService : IDisposable
{
    /// <summary>
    /// The int defaultWidth matches the parameter of the same name in RestoreColumnWidths; the Rx
    /// scheduler is passed in by the caller.
    /// </summary>
    void
        RefreshColumns(
            int pageNumber,
            GridDisplaySettingsViewModel gridDisplaySettings,
            IList<ColumnInfo> columnInfos,
            DashboardPriceGridSettings priceGridSettings,
            int defaultWidth,
            IScheduler scheduler);
}
