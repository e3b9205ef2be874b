/*
 * Wires the price grid's commands to injected services and keeps their enabled state in step with
 * the grid's cell selection. Initialize must run first: it stores the grid, the tenor row source
 * and the band header source, and assigns every command on the grid. Each selection change goes
 * through OnSelectedCells, which passes the selection to the selected-cell, spread and margin
 * services, recomputes three enablement flags from the grid model's price curve lookup, and raises
 * CanExecuteChanged so bound controls query them again. The other handlers pass the model's curve
 * lookup, and where needed its page number and tenor rows, to the clipboard or highlight service.
 */
using Jalrenor.Gui.PriceGrid.ViewModels;
using Prism.Commands;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using System.Linq;
using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.Clipboard;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Command
{
    internal class PriceGridCommandService : IPriceGridCommandService
	{
		/// <summary>
		/// These three are set only by Initialize, and every handler below dereferences them, so
		/// Initialize must run before any command executes or any selection update arrives.
		/// </summary>
		private PriceGridViewModel _priceGrid;
        private ITenorPriceRowDataSource _tenorPriceRowDataSource;
        private IBandHeaderInfoDataSourceService _bandHeaderInfoDataSourceService;

        /// <summary>
        /// Columns in the grid can enable or disable spread cell features
        /// </summary>
        [Inject]
        public IColumnCellsSpreadsEnabledService ColumnCellsSpreadsEnabledService { get; set; }

        [Inject]
        public IPriceGridClipboardService PriceGridClipboardService { get; set; }

        [Inject]
        public IMarginCommandsEnabledService MarginCommandsEnabledService { get; set; }

        [Inject]
        public ICellHighlightCommandService CellHighlightCommandService { get; set; }

        [Inject]
        public IPriceCellSelectedService PriceCellSelectedService { get; set; }

        /// <summary>
        /// These flags are read by the CanExecute lambdas. They start false, so the copy, highlight
        /// and clear commands stay disabled until the first selection update sets them.
        /// </summary>
        private bool _canHighlightCells = false;

        private bool _canCopyPrices = false;
        private bool _canCopyMonthlyPrices = false;

        public void Initialize(PriceGridViewModel priceGrid, ITenorPriceRowDataSource dataSource, IBandHeaderInfoDataSourceService bandHeaderInfoDataSourceService)
        {
            _priceGrid = priceGrid;
            _tenorPriceRowDataSource = dataSource;
            _bandHeaderInfoDataSourceService = bandHeaderInfoDataSourceService;

            // The selection command and the clear-all command get no CanExecute predicate, so they
            // are always executable whatever the selection.
            _priceGrid.UpdateSelectedCellsCommand = new DelegateCommand<IList<GridCellPoint>>(OnSelectedCells);
            _priceGrid.CopyPricesCommand = new DelegateCommand(OnCopyPricesCommand, () => _canCopyPrices);
            _priceGrid.CopyMonthlyPricesCommand = new DelegateCommand(OnCopyMonthlyPricesCommand, () => _canCopyMonthlyPrices);
            _priceGrid.ClearAllHighlightedCellsCommand = new DelegateCommand(OnClearAllHighlightedCellsCommand);

            // All six highlight and clear commands share the one _canHighlightCells flag, so they
            // are enabled and disabled together.
            _priceGrid.HighlightSelectedCellsCommand = new DelegateCommand(OnHighlightSelectedCellsCommand, () => _canHighlightCells);
            _priceGrid.HighlightSelectedRowsCommand = new DelegateCommand(OnHighlightSelectedRowsCommand, () => _canHighlightCells);
            _priceGrid.HighlightSelectedColumnsCommand = new DelegateCommand(OnHighlightSelectedColumnsCommand, () => _canHighlightCells);

            _priceGrid.ClearHighlightedCellsCommand = new DelegateCommand(OnClearHighlightedCellsCommand, () => _canHighlightCells);
            _priceGrid.ClearHighlightedRowsCommand = new DelegateCommand(OnClearHighlightedRowsCommand, () => _canHighlightCells);
            _priceGrid.ClearHighlightedColumnsCommand = new DelegateCommand(OnClearHighlightedColumnsCommand, () => _canHighlightCells);
        }
        
        private void OnSelectedCells(IList<GridCellPoint> cellPoints)
        {
            // When Items() returns null, only the price cell update is skipped; the spread, margin
            // and flag updates below still run. The spread copies the rows into a new collection
            // for the service.
            if (_tenorPriceRowDataSource.Items() is not null)
            {
                PriceCellSelectedService.UpdatePriceCells([.. _tenorPriceRowDataSource.Items()], cellPoints);
            }

            // The band infos are put into an array once so that all five service calls get the
            // same items. If the source returns null, the null-conditional gives null and the
            // spread and margin updates are skipped.
            LivePriceHeaderBandInfo[]? bandHeaderInfo = _bandHeaderInfoDataSourceService.LivePriceHeaderBandInfos()?.ToArray();
            if (bandHeaderInfo != null)
            {
                ColumnCellsSpreadsEnabledService.UpdateBandLiveColumnsCanSelectSpreads(bandHeaderInfo);

                MarginCommandsEnabledService.UpdateColumnCanSetMarginParent(bandHeaderInfo);
                MarginCommandsEnabledService.UpdateColumnCanSetMarginChildren(bandHeaderInfo);
                MarginCommandsEnabledService.UpdateColumnCanSetMarginChildrenBelowParent(bandHeaderInfo);
                MarginCommandsEnabledService.UpdateColumnCanClearMarginDependencies(bandHeaderInfo);
            }

            // The flags are recomputed on every selection change, and only the
            // RaiseCanExecuteChanged calls below make bound controls notice the new values.
            _canHighlightCells = CellHighlightCommandService.CanHighlightPriceCells(_priceGrid!.Model().PriceCurveLookup);

            // The same check runs with false for plain prices and true for monthly prices. The
            // copy handlers pass the same flag, so each command's enabled state matches what it
            // copies.
            _canCopyPrices = PriceGridClipboardService.CanCopySelectedPrices(_priceGrid!.Model().PriceCurveLookup, false);
            _canCopyMonthlyPrices = PriceGridClipboardService.CanCopySelectedPrices(_priceGrid!.Model().PriceCurveLookup, true);

            ((DelegateCommandBase)_priceGrid.CopyPricesCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.CopyMonthlyPricesCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.HighlightSelectedCellsCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.HighlightSelectedColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.HighlightSelectedRowsCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.ClearHighlightedCellsCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.ClearHighlightedColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_priceGrid.ClearHighlightedRowsCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Copies the selected prices with the monthly flag false; the monthly variant below
        /// differs only by passing true.
        /// </summary>
        private void OnCopyPricesCommand()
        {
            PriceGridClipboardService.CopySelectedPrices(_priceGrid.Model().PriceCurveLookup, false);
        }

        private void OnCopyMonthlyPricesCommand()
        {
            PriceGridClipboardService.CopySelectedPrices(_priceGrid.Model().PriceCurveLookup, true);
        }

        /// <summary>
        /// Clears highlights on the current page with no enable check, so it runs even when nothing
        /// is selected.
        /// </summary>
        private void OnClearAllHighlightedCellsCommand()
        {
            CellHighlightCommandService.ClearAllHighlightedPriceCells(_priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        private void OnHighlightSelectedCellsCommand()
        {
            CellHighlightCommandService.HighlightSelectedPriceCells(_priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        /// <summary>
        /// The row variants, unlike the cell and column variants, also pass a fresh copy of the
        /// tenor rows along with the lookup and page number.
        /// </summary>
        private void OnHighlightSelectedRowsCommand()
        {
            CellHighlightCommandService.HighlightSelectedTenorRowPriceCells([.. _tenorPriceRowDataSource.Items()], _priceGrid!.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        private void OnHighlightSelectedColumnsCommand()
        {
            CellHighlightCommandService.HighlightSelectedCurveColumnPriceCells(_priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        private void OnClearHighlightedCellsCommand()
        {
            CellHighlightCommandService.ClearHighlightedPriceCells(_priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        /// <summary>
        /// Mirrors the row highlight handler, passing the same tenor row copy, lookup and page
        /// number to the clear call.
        /// </summary>
        private void OnClearHighlightedRowsCommand()
        {
            CellHighlightCommandService.ClearHighlightedTenorRowPriceCells([.. _tenorPriceRowDataSource.Items()], _priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }

        private void OnClearHighlightedColumnsCommand()
        {
            CellHighlightCommandService.ClearHighlightedCurveColumnPriceCells(_priceGrid.Model().PriceCurveLookup, _priceGrid.Model().PageNumber);
        }
    }
}
