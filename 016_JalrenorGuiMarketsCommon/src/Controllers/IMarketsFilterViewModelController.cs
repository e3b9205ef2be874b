/*
 * Contract for a disposable controller that is initialized with a user markets service and a
 * manual filter change service. It then exposes the markets filter view model and its data source.
 */
using System;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Controllers;

public interface IMarketsFilterViewModelController : IDisposable
{
    void Initialize(
        IUserMarketsWithSettingsService userMarketsWithSettingsService,
        IManualFilterChangedService manualFilterChangedService);

    MarketsFilterViewModel ViewModel { get; }
    ICurveGroupRegionsDataSource DataSource { get; }
}
