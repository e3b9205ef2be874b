/*
 * Holds the central bindable state for a price grid. This covers the row and band-header
 * collections, selection and scroll targets, node expansion keys, busy and timestamp text, summary
 * items, visibility flags and a large set of commands assigned from outside. It owns one
 * PriceGridModel, created with the instance and handed out by Model(). The row, header, selection,
 * status and toolbar properties raise PropertyChanged when replaced. Most commands,
 * GridDisplaySettings and PriceGridLoaded are plain auto-properties, so the view sees their values
 * only at the moment it reads them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Model;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels
{
    public class PriceGridViewModel : BindableBase
    {
        private ReadOnlyObservableCollection<TenorPriceRowViewModel> _tenorPriceRows;
        private ReadOnlyObservableCollection<IBandHeaderInfo> _bandHeaderInfos;
        private TenorPriceRowViewModel _selectedRow;
        private TenorPriceRowViewModel _scrollToRow;
        private IList<string> _nodeExpansionKeys;
        private PriceGridToolBarViewModel _toolBar;
        private bool _isBusy;
        private string _busyText;
        private string _timestamp;
        private bool _showGrid;
        private bool _showAddRowButton;
        private IList<GridSummaryItem> _summaryItems;
        private IList<ColumnInfo> _columnSummaryChanges;
        private bool _beginDataUpdate;
        private DelegateCommand<IList<GridCellPoint>> _updateSelectedCellsCommand;
        private DelegateCommand _copyPricesCommand;
        private DelegateCommand _copyMonthlyPricesCommand;

        /// <summary>
        /// Created once and readonly, so every Model() call returns the same instance for the
        /// lifetime of the view model.
        /// </summary>
        private readonly PriceGridModel _model = new();

        /// <summary>
        /// UpdateSelectedCellsCommand, CopyPricesCommand and CopyMonthlyPricesCommand notify when
        /// replaced, so they can be swapped after binding. The auto-property commands below are
        /// picked up only if they are set before the view reads them.
        /// </summary>
        public DelegateCommand<IList<GridCellPoint>> UpdateSelectedCellsCommand
        {
            get => _updateSelectedCellsCommand;
            set
            {
                _updateSelectedCellsCommand = value;
                RaisePropertyChanged();
            }
        }
        public DelegateCommand HighlightSelectedCellsCommand { get; set; }
        public DelegateCommand HighlightSelectedRowsCommand { get; set; }
        public DelegateCommand HighlightSelectedColumnsCommand { get; set; }
        public DelegateCommand ClearHighlightedCellsCommand { get; set; }
        public DelegateCommand ClearHighlightedRowsCommand { get; set; }
        public DelegateCommand ClearHighlightedColumnsCommand { get; set; }
        public DelegateCommand ClearAllHighlightedCellsCommand { get; set; }
        /// <summary>
        /// The parameter is typed as object, so the handler receives whatever the view supplies as
        /// the command parameter.
        /// </summary>
        public DelegateCommand<object> RemovePriceBandCommand { get; set; }
        public DelegateCommand<PriceCellViewModel> PastePriceCellsCommand { get; set; }
        public DelegateCommand CopyPricesCommand
        {
            get => _copyPricesCommand;
            set
            {
                _copyPricesCommand = value;
                RaisePropertyChanged();
            }
        }
        public DelegateCommand CopyMonthlyPricesCommand
        {
            get => _copyMonthlyPricesCommand;
            set
            {
                _copyMonthlyPricesCommand = value;
                RaisePropertyChanged();
            }
        }
        public DelegateCommand AddRowCommand { get; set; }
        public DelegateCommand ExportPricesCommand { get; set; }
        public DelegateCommand ExportPricesAndHeadersCommand { get; set; }
        public DelegateCommand ExportHeadersCommand { get; set; }

        public PriceGridModel Model()
        {
            return _model;
        }

        /// <summary>
        /// A plain auto-property, so replacing the settings object is not announced to the view.
        /// </summary>
        public GridDisplaySettingsViewModel GridDisplaySettings { get; set; }


        /// <summary>
        /// Replacing the whole collection notifies the view, while additions and removals inside it
        /// arrive through the collection's own change events.
        /// </summary>
        public ReadOnlyObservableCollection<IBandHeaderInfo> BandHeaderInfos
        {
            get => _bandHeaderInfos;
            set
            {
                _bandHeaderInfos = value;
                RaisePropertyChanged();
            }
        }

        public ReadOnlyObservableCollection<TenorPriceRowViewModel> TenorPriceRows
        {
            get => _tenorPriceRows;
            set
            {
                _tenorPriceRows = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// SelectedRow and ScrollToRow notify on every assignment, including the same row again, so
        /// setting a row a second time raises the change again.
        /// </summary>
        public TenorPriceRowViewModel SelectedRow
        {
            get => _selectedRow;
            set
            {
                _selectedRow = value;
                RaisePropertyChanged();
            }
        }

        public TenorPriceRowViewModel ScrollToRow
        {
            get => _scrollToRow;
            set
            {
                _scrollToRow = value;
                RaisePropertyChanged();
            }
        }

        public IList<string> NodeExpansionKeys
        {
            get => _nodeExpansionKeys;
            set
            {
                _nodeExpansionKeys = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Has no change notification, so a binding reads it once and later assignments are not
        /// pushed to the view.
        /// </summary>
        public bool PriceGridLoaded { get; set; }

        /// <summary>
        /// IsBusy and BusyText are separate, so setting one leaves the other as it was.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public string BusyText
        {
            get => _busyText;
            set
            {
                _busyText = value;
                RaisePropertyChanged();
            }
        }

        public string Timestamp
        {
            get => _timestamp;
            set
            {
                _timestamp = value;
                RaisePropertyChanged();
            }
        }

        public IList<GridSummaryItem> SummaryItems
        {
            get => _summaryItems;
            set
            {
                _summaryItems = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds ColumnInfo objects, so each entry carries its own AveragePrice and SpreadPrice
        /// values.
        /// </summary>
        public IList<ColumnInfo> ColumnSummaryChanges
        {
            get => _columnSummaryChanges;
            set
            {
                _columnSummaryChanges = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowGrid
        {
            get => _showGrid;
            set
            {
                _showGrid = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowAddRowButton
        {
            get => _showAddRowButton;
            set
            {
                _showAddRowButton = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The only guarded setter here: assigning true twice raises one notification, so listeners
        /// see each transition once.
        /// </summary>
        public bool BeginDataUpdate
        {
            get => _beginDataUpdate;
            set
            {
                if (_beginDataUpdate == value) return;
                _beginDataUpdate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is a separate reference from GridDisplaySettings.ToolBar, and nothing here keeps
        /// the two in sync.
        /// </summary>
        public PriceGridToolBarViewModel ToolBar
        {
            get => _toolBar;
            set
            {
                _toolBar = value;
                RaisePropertyChanged();
            }
        }
    }
}
