/*
 * Disposable service that consumes an observable of column info lists to monitor adjusted column
 * widths for a given page number.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceColumnAdjustedWidthService : IDisposable
{
    void
        MonitorAdjustedColumnWidths(
            IObservable<IList<ColumnInfo>> columnInfos,
            int pageNumber);
}
