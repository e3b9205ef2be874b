/*
 * Builds the grid's price cells in two kinds, one cell per tenor and linked curve. Live cells come
 * from a controller made by PriceCellFactory and are preset with precision, an initial mid price
 * and margin settings. Manual cells wrap a ManualOverrideViewModel made by ManualOverrideFactory.
 * Both kinds are given a PriceCellInfo that records the curve, the column type and the tenor.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.Controllers.PriceCell;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="IPriceCellProvider" />
internal class PriceCellProvider : IPriceCellProvider {
    /// <summary>
    /// Both factories start as null and must be assigned before either Create method runs.
    /// </summary>
    [Inject] public IServiceFactory<IPriceCellViewModelController> PriceCellFactory { get; set; } = null!;
    [Inject] public IServiceFactory<IManualOverrideViewModelController> ManualOverrideFactory { get; set; } = null!;

    public PriceCellViewModel CreatePriceCell(TenorEnvelope tenorEnvelope, LinkedCurve linkedCurve, int precision) {
        var priceCellInfo = new PriceCellInfo(linkedCurve, ColumnType.LivePrice, tenorEnvelope.TenorType, tenorEnvelope.Tenor.GetTenorValue(), tenorEnvelope.Tenor);
        PriceCellViewModel priceCellVm = PriceCellFactory.Create().ViewModel;

        LivePriceViewModel lp = priceCellVm.LivePrice;
        lp.Precision = precision;
        // A new live cell starts with a zero server mid price and is marked not stale until a
        // stream update reaches it.
        lp.Model().MidPriceServer = 0M;
        lp.Model().IsStale = false;

        priceCellVm.ChangeOnClose.Precision = precision;

        TenorPremiumViewModel tp = priceCellVm.TenorPremium;
        // Margins can be applied only on Monthly tenor rows. Every other tenor type gets a cell with
        // margins disabled.
        tp.Model().CanApplyMargins = tenorEnvelope.TenorType == RowTenorType.Monthly;
        // Both margins carry the row's tenor type and the cell's precision, matching the live
        // price.
        tp.BidMargin.TenorType = tenorEnvelope.TenorType;
        tp.AskMargin.TenorType = tenorEnvelope.TenorType;
        tp.BidMargin.Precision = precision;
        tp.AskMargin.Precision = precision;

        priceCellVm.SetPriceCellInfo(priceCellInfo);

        return priceCellVm;
    }

    public PriceCellViewModel CreateManualPriceCell(TenorEnvelope tenorEnvelope, LinkedCurve linkedCurve, int precision) {
        PriceCellInfo priceCellInfo = new(linkedCurve, ColumnType.ManualPrice, tenorEnvelope.TenorType, tenorEnvelope.Tenor.GetTenorValue(), tenorEnvelope.Tenor);
        // Unlike the live path, the cell view model is built here around the override view model
        // rather than taken from a controller.
        ManualOverrideViewModel manualOverrideViewModel = ManualOverrideFactory.Create().ViewModel;
        manualOverrideViewModel.Precision = precision;
        manualOverrideViewModel.CanUseChatPrice = true;
        manualOverrideViewModel.IsValid = true;

        PriceCellViewModel priceCellVm = new(manualOverrideViewModel);
        priceCellVm.SetPriceCellInfo(priceCellInfo);
        return priceCellVm;
    }
}
