/*
 * Builds the ordered band headers for a daily pricing grid: a tenor header, a manual curve header,
 * a tenor premiums header, then one live price header per stream. Each band's controller comes
 * from an injected factory, and only its view model is kept. The manual curve header holds the
 * manual overrides, tradeable switch and EFP band view models, and also exposes overrides and EFP
 * directly. Each live price band gets the shared dispatcher and a binding path indexed by stream
 * position, which must line up with each row's LivePrices collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal class BandBuilder : IBandBuilder
{
    [Inject]
    public IServiceFactory<IManualCurveBandHeaderController> ManualCurveBandHeaderFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<IManualOverridesBandController> ManualOverridesBandFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<ITradeableSwitchBandController> TradeableSwitchBandFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<IEfpBandController> EfpBandFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<ITenorPremiumsBandHeaderController> TenorPremiumsHeaderBandFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<ILivePriceBandHeaderController> LivePriceBandHeaderFactory { get; set; } = null!;
    [Inject]
    public IServiceFactory<ILivePriceBandController> LivePriceBandFactory { get; set; } = null!;

    public List<ViewModels.Bands.BandHeader> CreateBands(BandInfoDetails details, IList<ILivePriceStreamService> livePriceStreams, IDispatcherExecutionService dispatcher)
    {
        // The tenor header is always first and is built only from its type, with no controller
        // behind it.
        var bands = new List<ViewModels.Bands.BandHeader>
        {
            new(BandHeaderType.TenorHeader)
        };

        // Manual Curve header band
        var manualCurveBandHeaderController = ManualCurveBandHeaderFactory.Create();
        manualCurveBandHeaderController.ViewModel.SetDetails(details);
        manualCurveBandHeaderController.ViewModel.CurveGroup = details.CurveGroup;
        manualCurveBandHeaderController.ViewModel.Header = details.Name;
        
        // Manual Overrides band
        var manualOverridesBandController = ManualOverridesBandFactory.Create();
        manualOverridesBandController.ViewModel.CurveGroup = details.CurveGroup;
        // The header and the overrides band share one view model, so LinkedCurve is set through
        // the header's property right after the assignment.
        manualCurveBandHeaderController.ViewModel.ManualOverridesBand = manualOverridesBandController.ViewModel;
        manualCurveBandHeaderController.ViewModel.ManualOverridesBand.LinkedCurve = details.LinkedCurve;
        
        // Tradeable Switch band
        var tradeableSwitchBandController = TradeableSwitchBandFactory.Create();
        tradeableSwitchBandController.ViewModel.CurveGroup = details.CurveGroup;
        
        // EFP band
        var efpBandController = EfpBandFactory.Create();
        efpBandController.ViewModel.CurveGroup = details.CurveGroup;
        manualCurveBandHeaderController.ViewModel.EfpBand = efpBandController.ViewModel;

        // Holds the sub-bands in the order overrides, tradeable switch, EFP; the tradeable switch
        // view model is reachable only through this collection.
        manualCurveBandHeaderController.ViewModel.BandInfos = new ObservableCollection<ViewModels.Bands.IBandInfo>
        {
            manualOverridesBandController.ViewModel,
            tradeableSwitchBandController.ViewModel,
            efpBandController.ViewModel
        };
        
        bands.Add(new ViewModels.Bands.BandHeader(manualCurveBandHeaderController.ViewModel));
        
        var tenorPremiumsBandHeaderController = TenorPremiumsHeaderBandFactory.Create();
        tenorPremiumsBandHeaderController.ViewModel.SetDetails(details);
        bands.Add(new ViewModels.Bands.BandHeader(tenorPremiumsBandHeaderController.ViewModel));

        // Counts streams so that the first stream binds to LivePrices[0] and the second to
        // LivePrices[1]; the row builder must create live price cells in the same stream order, or
        // bands show another curve's prices.
        var livePriceIndex = 0;
        foreach (var livePriceStreamService in livePriceStreams)
        {
            var livePriceBandHeaderController = LivePriceBandHeaderFactory.Create();
            livePriceBandHeaderController.ViewModel.Header = livePriceStreamService.GetDetails().Name;
            livePriceBandHeaderController.ViewModel.CurveGroup = livePriceStreamService.GetDetails().CurveGroup;
            
            var livePriceBandController = LivePriceBandFactory.Create();
            // Only the live price band controller receives the dispatcher; the other band
            // controllers are left without one.
            livePriceBandController.Dispatcher = dispatcher;
            livePriceBandController.ViewModel.CurveGroup = livePriceStreamService.GetDetails().CurveGroup;
            livePriceBandController.ViewModel.LinkedCurve = livePriceStreamService.GetDetails().LinkedCurve;
            livePriceBandController.ViewModel.ColumnInfo = new ViewModels.Bands.ColumnInfo(ViewModels.Bands.ColumnType.LivePrice) { BindingPath = $"LivePrices[{livePriceIndex++}]" };
            
            livePriceBandHeaderController.ViewModel.LivePriceBand = livePriceBandController.ViewModel;
            
            bands.Add(new ViewModels.Bands.BandHeader(livePriceBandHeaderController.ViewModel));
        }
        
        // The list always has three fixed headers plus one per stream, so two streams give five
        // headers and no streams give three.
        return bands;
    }
}
