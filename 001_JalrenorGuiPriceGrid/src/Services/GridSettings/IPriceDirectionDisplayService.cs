/*
 * Disposable service that refreshes how price direction is displayed from settings, given the
 * price grid view model, its tenor price row data source and the dashboard price grid settings.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceDirectionDisplayService : IDisposable
{
    void RefreshFromSettings(
        PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        DashboardPriceGridSettings priceGridSettings);
}
