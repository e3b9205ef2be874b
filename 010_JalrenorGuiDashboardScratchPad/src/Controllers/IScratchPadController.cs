/*
 * Contract for a disposable scratch pad controller that exposes its view model and is set up
 * through Initialize with a page number and the data source, format-settings, price-curve and
 * clipboard services.
 */
using System;
using Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controllers;

public interface IScratchPadController : IDisposable
{
    ScratchPadViewModel ViewModel { get; }

    void Initialize(
        int pageNumber,
        ITenorPriceRowDataSource dataSource,
        IScratchPadFormatSettingsService formatSettingsService,
        IScratchPadPriceCurvesService priceCurvesService,
        IScratchPadClipboard clipboard);
}
