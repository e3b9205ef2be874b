/*
 * Disposable service that monitors adjusted column widths using the grid display settings view
 * model, a page number and the column infos. Its method has the same name as the observable-based
 * width service's method, but a different parameter list.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceColumnWidthDisplayService : IDisposable
{
    void
        MonitorAdjustedColumnWidths(
            GridDisplaySettingsViewModel gridDisplaySettings,
            int pageNumber,
            IList<ColumnInfo> columnInfos);
}
