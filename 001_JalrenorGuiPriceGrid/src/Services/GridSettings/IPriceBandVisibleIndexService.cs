/*
 * Disposable service that monitors changes to the band index of the given price band header infos
 * for one page number. It uses the Rx IScheduler that the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceBandVisibleIndexService : IDisposable
{
    void MonitorBandIndexChanges(
        IList<IPriceBandHeaderInfo> bandInfos,
        int pageNumber,
        System.Reactive.Concurrency.IScheduler scheduler);
}
