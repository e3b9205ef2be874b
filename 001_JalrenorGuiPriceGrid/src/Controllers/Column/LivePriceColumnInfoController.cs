/*
 * Drives the live-price column's average and spread selections from four commands. Each set or
 * clear command first rewrites the average or spread flag on each of the column's price cells. It
 * then runs the matching calculator, recomputes whether the column summary is shown, and saves the
 * flagged cells' tenor values to the dashboard settings for the column's page and linked curve.
 * The two calculators and the settings service come in through injected properties, so they must
 * be set before any command runs. A subscription made in the constructor keeps the spread
 * command's enabled state in step with CanSelectSpreads, and Dispose releases it.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.GridSummary;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal sealed class LivePriceColumnInfoController : ILivePriceColumnInfoController
{
    /// <summary>
    /// Subscription that re-evaluates the set-spreads command; only Dispose(true) releases it.
    /// </summary>
    private readonly IDisposable _disposable;
    /// <summary>
    /// Makes Dispose idempotent: once set, later calls return without doing anything.
    /// </summary>
    private bool _disposed;

    [Inject]
    public IAveragePriceCalculator AveragePriceCalculator { get; set; }

    [Inject]
    public ISpreadPriceCalculator SpreadPriceCalculator { get; set; }

    [Inject]
    public IDashboardSettingsService DashboardSettingsService { get; set; }

    public ColumnInfo ViewModel { get; }

    [ExcludeFromCodeCoverage]
    ~LivePriceColumnInfoController()
    {
        // The finalizer passes false, so only the flag is set and the subscription is left alone.
        Dispose(false);
    }

    public LivePriceColumnInfoController()
    {
        // The view model receives this controller as its owner. Only the set-spreads command has a
        // can-execute predicate; the other three commands can always run.
        ViewModel = new ColumnInfo(Markets.Common.Common.ColumnType.LivePrice, this)
        {
            SetColumnAveragesCommand = new DelegateCommand(OnSetColumnAveragesCommand),
            SetColumnSpreadsCommand = new DelegateCommand(OnSetColumnSpreadsCommand, () => ViewModel.CanSelectSpreads),
            ClearColumnAveragesCommand = new DelegateCommand(OnClearColumnAveragesCommand),
            ClearColumnSpreadsCommand = new(OnClearColumnSpreadsCommand)
        };

        // Without this, a control bound to SetColumnSpreadsCommand would keep its old enabled
        // state after CanSelectSpreads changes, because the command is not told to re-check its
        // predicate on its own.
        _disposable = ViewModel.ObservePropertyChanged(vm => vm.CanSelectSpreads)
                                .Subscribe(vm => vm.SetColumnSpreadsCommand.RaiseCanExecuteChanged());
    }

    /// <summary>
    /// Set rebuilds the average selection from the cells' current state, while clear drops every
    /// average flag; both then go through the same recalculate-and-save path.
    /// </summary>
    private void OnSetColumnAveragesCommand()
    {
        SetSelectedAveragePriceCells(ViewModel.Details().PriceCells());
        CalculateAverageAndSaveSettings();
    }

    private void OnClearColumnAveragesCommand()
    {
        ClearSelectedAverageTenors(ViewModel.Details().PriceCells());
        CalculateAverageAndSaveSettings();
    }

    private static void SetSelectedAveragePriceCells(List<PriceCellViewModel> priceCells)
    {
        priceCells.ForEach(priceCell =>
        {
            // A cell joins the average when it is month-by-quarter selected, or when it is a
            // selected Monthly-tenor cell. Every other cell is set back to false, so each run
            // replaces the previous average selection instead of adding to it.
            priceCell.LivePrice.IsSelectedAverage = priceCell.LivePrice.IsSelectedMonthByQuarter ||
                                                    (priceCell.PriceCellInfo().TenorType is RowTenorType.Monthly && priceCell.IsSelected);
        });
    }

    private static void ClearSelectedAverageTenors(List<PriceCellViewModel> priceCells)
    {
        priceCells.ForEach(pc =>
        {
            // Cells with no LivePrice are skipped.
            if (pc.LivePrice is not null)
                pc.LivePrice.IsSelectedAverage = false;
        });
    }

    private void CalculateAverageAndSaveSettings()
    {
        // Runs after the caller has updated the flags; the summary and the saved tenor list below
        // read those same flags.
        AveragePriceCalculator.Calculate(ViewModel);
        CalculateShowSummary(ViewModel.Details().PriceCells());

        // Example: if the average flag ends up on cells with tenor values 1, 2 and 3, the settings
        // receive [1, 2, 3]; after a clear they receive an empty array.
        var averageTenors = GetSelectedAverageTenors(ViewModel.Details().PriceCells());
        DashboardSettingsService.UpdateColumnAverages(
                ViewModel.Details().PageNumber,
                        ViewModel.Details().LinkedCurve,
                                averageTenors);
    }

    private void OnSetColumnSpreadsCommand()
    {
        SetSelectedSpreadPriceCells(ViewModel.Details().PriceCells());
        CalculateSpreadsAndSaveSettings();
    }

    private void OnClearColumnSpreadsCommand()
    {
        ClearSelectedSpreadTenors(ViewModel.Details().PriceCells());
        CalculateSpreadsAndSaveSettings();
    }

    private static void SetSelectedSpreadPriceCells(List<PriceCellViewModel> priceCells)
    {
        priceCells.ForEach(priceCell =>
        {
            // Only selected Monthly or Quarterly cells become spread cells, and all others are reset.
            // Month-by-quarter marking and the selected border are cleared on every cell, so
            // choosing spreads discards any quarter selection.
            priceCell.LivePrice.IsSelectedSpread = priceCell.LivePrice.IsSelected &&
                priceCell.PriceCellInfo().TenorType.In(RowTenorType.Monthly, RowTenorType.Quarterly);
            priceCell.LivePrice.IsSelectedMonthByQuarter = false;
            priceCell.LivePrice.SelectedCellBorderType = Markets.Common.Common.SelectedCellBorderType.None;
        });
    }

    private static void ClearSelectedSpreadTenors(List<PriceCellViewModel> priceCells)
    {
        priceCells.ForEach(pc =>
        {
            if (pc.LivePrice is not null)
                pc.LivePrice.IsSelectedSpread = false;
        });
    }

    private void CalculateSpreadsAndSaveSettings()
    {
        // Spreads follow the same order as averages: flags, then calculator, then summary, then
        // settings.
        SpreadPriceCalculator.Calculate(ViewModel);
        CalculateShowSummary(ViewModel.Details().PriceCells());

        var spreadTenors = GetSelectedSpreadTenors(ViewModel.Details().PriceCells());
        DashboardSettingsService.UpdateColumnSpreads(
            ViewModel.Details().PageNumber,
            ViewModel.Details().LinkedCurve,
            spreadTenors);
    }

    private void CalculateShowSummary(List<PriceCellViewModel> priceCells)
    {
        // The summary stays visible while either kind of selection remains. For example, clearing
        // averages while two cells still carry the spread flag leaves ShowSummary true.
        ViewModel.ShowSummary = priceCells.Exists(pc => pc.LivePrice.IsSelectedAverage || pc.LivePrice.IsSelectedSpread);
    }

    private static int[] GetSelectedAverageTenors(IEnumerable<PriceCellViewModel> priceCells)
    {
        // Tenor values are taken in cell order and are not deduplicated; cells without LivePrice
        // are left out.
        return
            [.. priceCells.Where(pc => pc.LivePrice is not null && pc.LivePrice.IsSelectedAverage)
                    .Select(pc => pc.PriceCellInfo().TenorValue)];
    }

    private static int[] GetSelectedSpreadTenors(IEnumerable<PriceCellViewModel> priceCells)
    {
        return
            [.. priceCells.Where(pc => pc.LivePrice is not null && pc.LivePrice.IsSelectedSpread)
                    .Select(pc => pc.PriceCellInfo().TenorValue)];
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // A second call, or the finalizer after Dispose, returns here at once.
        if (_disposed)
            return;

        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}
