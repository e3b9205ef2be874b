/*
 * Turns an ordered list of user markets into the column bands of one price grid page: a tenor band
 * first, then one live or manual header band per market. Each market's position in the input
 * becomes the index of its cell in the row's PriceCells, so every column built for that market
 * binds to PriceCells[position] or a property below it. Header view models come from the injected
 * factories and all share one BandInfoDetails per market. They are returned both in one combined
 * list, in display order, and split by kind.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Controllers.Column;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

internal class BandInfoBuilder : IBandInfoBuilder
{
    /// <summary>
    /// Given to both Width and AdjustedWidth of the manual price column; no other column built here
    /// gets a width.
    /// </summary>
    private const int DefaultColumnWidth = 110;

    /// <summary>
    /// Set through property injection and read on every call, so all four factories must be
    /// populated before GetBandHeaderInfos runs; each Create call yields a new controller whose
    /// ViewModel is filled in here.
    /// </summary>
    [Inject]
    public IServiceFactory<ITenorHeaderBandInfoController> TenorHeaderFactory { get; set; }

    [Inject]
    public IServiceFactory<ILivePriceHeaderBandInfoController> LivePriceHeaderFactory { get; set; }

    [Inject]
    public IServiceFactory<ILivePriceColumnInfoController> LivePriceColumnFactory { get; set; }

    [Inject]
    public IServiceFactory<IManualPriceHeaderBandInfoController> ManualPriceHeaderFactory { get; set; }


    /// <summary>
    /// For markets [live A, manual B, live C] the result holds the headers tenor, A, B, C, the live
    /// list A, C and the manual list B, with A, B and C bound to PriceCells[0], [1] and [2]. An
    /// empty market list yields only the tenor band and two empty lists.
    /// </summary>
    public BandInfoBuilderResult GetBandHeaderInfos(int pageNumber, IList<UserMarket> userMarkets, PriceGridViewModel priceGrid)
    {
        ITenorHeaderBandInfoController tenorBandController = TenorHeaderFactory.Create();
        int index = 0;

        List<IBandHeaderInfo> bandHeaders = [
            tenorBandController.ViewModel,
        ];
        List<LivePriceHeaderBandInfo> livePriceHeaderBandInfos = [];
        List<ManualPriceHeaderBandInfo> manualPriceHeaderBandInfos = [];
        foreach (UserMarket userMarket in userMarkets)
        {
            if (userMarket.IsManual)
            {
                ManualPriceHeaderBandInfo info = GetManualPriceBandHeaderInfo(pageNumber, userMarket, index, priceGrid);
                manualPriceHeaderBandInfos.Add(info);
                bandHeaders.Add(info);
            }
            else
            {
                LivePriceHeaderBandInfo info = GetLivePriceBandHeaderInfo(pageNumber, userMarket, index, priceGrid);
                livePriceHeaderBandInfos.Add(info);
                bandHeaders.Add(info);
            }

            // Advances for both kinds, so index stays equal to the market's overall position, not
            // its position among markets of the same kind.
            index++;
        }

        return new BandInfoBuilderResult(
            bandHeaders,
            livePriceHeaderBandInfos, manualPriceHeaderBandInfos);

    }

    private LivePriceHeaderBandInfo GetLivePriceBandHeaderInfo(int pageNumber, UserMarket item, int index, PriceGridViewModel priceGrid)
    {
        ILivePriceHeaderBandInfoController bandController = LivePriceHeaderFactory.Create();
        // One details object per market, shared by the header and every band and column beneath
        // it.
        BandInfoDetails details = new(pageNumber, item.LinkedCurve, priceGrid);
        bandController.ViewModel.SetDetails(details);
        bandController.ViewModel.IsVisible = true;
        bandController.ViewModel.Header = item.Name;
        bandController.ViewModel.CurveGroup = item.CurveGroup;
        // For index 2 this gives PriceCells[2], the base that the change-on-close and premium
        // paths extend.
        string bindingPath = string.Format($"{nameof(TenorPriceRowViewModel.PriceCells)}[{index}]", CultureInfo.InvariantCulture);

        // The three sub-bands get fixed VisibleIndex values 0, 1 and 2, in the order they are
        // enriched.
        EnrichLivePriceBandInfo(bandController.ViewModel.LivePriceBandInfo, bindingPath, index, item.CurveGroup, details);
        EnrichChangeOnCloseBandInfo(bandController.ViewModel.ChangeOnCloseBandInfo, bindingPath, index, item.CurveGroup, details);
        EnrichTenorPremiumsBandInfo(bandController.ViewModel.PremiumsBandInfo, item.CurveGroup, bindingPath, index, details);

        // Replaced with a new collection holding only the live price band; the change-on-close and
        // premium bands stay reachable through their own properties.
        bandController.ViewModel.BandInfos = new ObservableCollection<IBandInfo>([
            bandController.ViewModel.LivePriceBandInfo
        ]);

        return bandController.ViewModel;
    }


    private void EnrichLivePriceBandInfo(LivePriceBandInfo bandInfo, string bindingPath, int index, CurveGroup curveGroup, BandInfoDetails details)
    {
        bandInfo.SetDetails(details);
        bandInfo.CurveGroup = curveGroup;
        bandInfo.VisibleIndex = 0;

        // Unlike the other sub-bands, whose column infos already exist and are only filled in, the
        // live price column is created by a factory here and then assigned to the band.
        ILivePriceColumnInfoController columnInfoController = LivePriceColumnFactory.Create();
        ColumnInfo viewModel = columnInfoController.ViewModel;
        viewModel.SetDetails(details);
        viewModel.CurveGroup = curveGroup;
        viewModel.PriceCellIndex = index;
        viewModel.BindingPath = bindingPath;

        bandInfo.LivePriceColumnInfo = viewModel;
    }

    private static void EnrichChangeOnCloseBandInfo(ChangeOnCloseBandInfo bandInfo, string bindingPath, int index, CurveGroup curveGroup, BandInfoDetails details)
    {
        bandInfo.SetDetails(details);
        bandInfo.CurveGroup = curveGroup;
        bandInfo.VisibleIndex = 1;

        bandInfo.ChangeOnCloseColumnInfo.SetDetails(details);
        bandInfo.ChangeOnCloseColumnInfo.CurveGroup = curveGroup;
        bandInfo.ChangeOnCloseColumnInfo.PriceCellIndex = index;
        bandInfo.ChangeOnCloseColumnInfo.BindingPath = $"{bindingPath}.{nameof(PriceCellViewModel.ChangeOnClose)}";
    }

    private static void EnrichTenorPremiumsBandInfo(PremiumsBandInfo bandInfo, CurveGroup curveGroup, string bindingPath, int index, BandInfoDetails details)
    {
        bandInfo.SetDetails(details);
        bandInfo.CurveGroup = curveGroup;
        bandInfo.VisibleIndex = 2;


        bandInfo.BidMarginColumnInfo.CurveGroup = curveGroup;
        // nameof on a nested member yields only its last name, so the path reads
        // PriceCells[0].TenorPremium.BidMargin for index 0; the ask column differs only in
        // AskMargin.
        bandInfo.BidMarginColumnInfo.BindingPath = $"{bindingPath}.{nameof(PriceCellViewModel.TenorPremium)}.{nameof(PriceCellViewModel.TenorPremium.BidMargin)}";
        bandInfo.BidMarginColumnInfo.PriceCellIndex = index;
        bandInfo.BidMarginColumnInfo.SetDetails(details);

        bandInfo.AskMarginColumnInfo.CurveGroup = curveGroup;
        bandInfo.AskMarginColumnInfo.BindingPath = $"{bindingPath}.{nameof(PriceCellViewModel.TenorPremium)}.{nameof(PriceCellViewModel.TenorPremium.AskMargin)}";
        bandInfo.AskMarginColumnInfo.PriceCellIndex = index;
        bandInfo.AskMarginColumnInfo.SetDetails(details);
    }

    /// <summary>
    /// Builds the same header and binding path as the live case, then fills a manual price band and
    /// a chat price band; neither gets a VisibleIndex here.
    /// </summary>
    private ManualPriceHeaderBandInfo GetManualPriceBandHeaderInfo(int pageNumber, UserMarket item, int index, PriceGridViewModel priceGrid)
    {
        IManualPriceHeaderBandInfoController bandController = ManualPriceHeaderFactory.Create();
        BandInfoDetails details = new(pageNumber, item.LinkedCurve, priceGrid);
        bandController.ViewModel.SetDetails(details);
        bandController.ViewModel.IsVisible = true;
        bandController.ViewModel.Header = item.Name;
        bandController.ViewModel.CurveGroup = item.CurveGroup;

        string bindingPath = $"{nameof(TenorPriceRowViewModel.PriceCells)}[{index}]";

        EnrichManualPriceBandInfo(bandController.ViewModel.ManualPriceBandInfo, item.CurveGroup, bindingPath, index, details);
        // The manual and chat columns bind to the same PriceCells[index] path, so both read the
        // same cell object.
        EnrichChatPriceBandInfo(bandController.ViewModel.ChatPriceBandInfo, item.CurveGroup, bindingPath, index, details);

        // Only the manual price band goes into BandInfos; the chat band stays reachable through
        // ChatPriceBandInfo.
        bandController.ViewModel.BandInfos = new ObservableCollection<IBandInfo>([
            bandController.ViewModel.ManualPriceBandInfo
        ]);

        return bandController.ViewModel;
    }

    private static void EnrichManualPriceBandInfo(ManualPriceBandInfo bandInfo, CurveGroup curveGroup, string bindingPath, int index, BandInfoDetails details)
    {
        bandInfo.SetDetails(details);
        bandInfo.CurveGroup = curveGroup;
        bandInfo.ManualPriceColumnInfo.SetDetails(details);
        bandInfo.ManualPriceColumnInfo.CurveGroup = curveGroup;
        bandInfo.ManualPriceColumnInfo.Width = DefaultColumnWidth;
        bandInfo.ManualPriceColumnInfo.AdjustedWidth = DefaultColumnWidth;
        bandInfo.ManualPriceColumnInfo.BindingPath = bindingPath;
        bandInfo.ManualPriceColumnInfo.PriceCellIndex = index;
    }

    private static void EnrichChatPriceBandInfo(ChatPriceBandInfo bandInfo, CurveGroup curveGroup, string bindingPath, int index, BandInfoDetails details)
    {
        bandInfo.SetDetails(details);
        bandInfo.CurveGroup = curveGroup;
        bandInfo.ChatPriceColumnInfo.SetDetails(details);
        bandInfo.ChatPriceColumnInfo.CurveGroup = curveGroup;
        bandInfo.ChatPriceColumnInfo.BindingPath = bindingPath;
        bandInfo.ChatPriceColumnInfo.PriceCellIndex = index;
    }
}
