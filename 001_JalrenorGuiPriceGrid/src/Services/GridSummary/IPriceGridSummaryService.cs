/*
 * Disposable summary service that has a price grid view model attached to it, with a separate call
 * that refreshes a list of column infos.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

public interface IPriceGridSummaryService : IDisposable
{
    void AttachPriceGrid(PriceGridViewModel grid);

    void RefreshColumns(IList<ColumnInfo> columnInfos);
}
