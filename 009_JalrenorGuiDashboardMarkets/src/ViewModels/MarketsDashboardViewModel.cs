using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Markets.ViewModels;

/// <summary>
/// Markets dashboard view model
/// </summary>
public class MarketsDashboardViewModel : BindableBase
{
    private int _pageNumber;
    private string _dashboardName;
    private MarketsFilterViewModel _marketsFilter;
    private GridDisplaySettingsViewModel _gridDisplaySettings;
    private PriceGridViewModel _priceGrid;
    private ScratchPadViewModel _scratchPad;
    private ScratchPadHelpViewModel _scratchPadHelp;

    /// <summary>
    /// DashboardPanelsLayoutService.UpdatePanelsDisplay writes the two panel flags and both
    /// expander states together on every call.
    /// </summary>
    private bool _showPriceGridContent;
    private ExpanderToggleState _priceGridExpanderToggleState;
    private ExpanderToggleState _scratchPadExpanderToggleState;
    private bool _showPriceGridPanel;
    private bool _showScratchPadPanel;
    private bool _showDashboard;
    private bool _showPriceGridExpanderPopup;
    private bool _showScratchPadExpanderPopup;

    /// <summary>
    /// Gets or sets the command used to confirm navigation to the scratch pad.
    /// </summary>
    public DelegateCommand ConfirmScratchPadNavigationCommand { get; set; }

    /// <summary>
    /// Gets or sets the command used to open the scratch pad help panel.
    /// </summary>
    public DelegateCommand ScratchPadHelpCommand { get; set; }

    /// <summary>
    /// Gets or sets the command used to dismiss the scratch pad help panel.
    /// </summary>
    public DelegateCommand ScratchPadCancelHelpCommand { get; set; }

    /// <summary>
    /// Gets or sets the message dialog prompt used by the dashboard.
    /// </summary>
    public MessageDialogPromptViewModel MessageDialogPrompt { get; set; }

    /// <summary>
    /// Gets or sets the grid display settings view model. The setter always raises PropertyChanged,
    /// even when the same instance is assigned again.
    /// </summary>
    public GridDisplaySettingsViewModel GridDisplaySettings
    {
        get => _gridDisplaySettings;
        set
        {
            _gridDisplaySettings = value;
            RaisePropertyChanged(nameof(GridDisplaySettings));
        }
    }

    /// <summary>
    /// Gets or sets the page number.
    /// </summary>
    public int PageNumber
    {
        // The MarketsView constructors set this to a value from 1 to 10 before their XAML loads.
        get => _pageNumber;
        set
        {
            _pageNumber = value;
            RaisePropertyChanged(nameof(PageNumber));
        }
    }

    /// <summary>
    /// Gets or sets the dashboard name.
    /// </summary>
    public string DashboardName
    {
        get => _dashboardName;
        set
        {
            _dashboardName = value;
            RaisePropertyChanged(nameof(DashboardName));
        }
    }

    /// <summary>
    /// Gets or sets the markets filter.
    /// </summary>
    public MarketsFilterViewModel MarketsFilter
    {
        get => _marketsFilter;
        set
        {
            _marketsFilter = value;
            RaisePropertyChanged(nameof(MarketsFilter));
        }
    }

    /// <summary>
    /// Gets or sets the view model for the price grid.
    /// </summary>
    public PriceGridViewModel PriceGrid
    {
        get => _priceGrid;
        set
        {
            _priceGrid = value;
            RaisePropertyChanged(nameof(PriceGrid));
        }
    }

    /// <summary>
    /// Gets or sets the view model for the scratch pad.
    /// </summary>
    public ScratchPadViewModel ScratchPad
    {
        get => _scratchPad;
        set
        {
            _scratchPad = value;
            RaisePropertyChanged(nameof(ScratchPad));
        }
    }

    /// <summary>
    /// Gets or sets the view model for the scratch pad help page.
    /// </summary>
    public ScratchPadHelpViewModel ScratchPadHelp
    {
        get => _scratchPadHelp;
        set
        {
            _scratchPadHelp = value;
            RaisePropertyChanged(nameof(ScratchPadHelp));
        }
    }

    /// <summary>
    /// Controls whether the Price Grid display content is visible.
    /// </summary>
    public bool ShowPriceGridContent
    {
        get => _showPriceGridContent;
        set
        {
            _showPriceGridContent = value;
            RaisePropertyChanged(nameof(ShowPriceGridContent));
        }
    }

    /// <summary>
    /// Gets or sets the state of the Price Grid expander toggle.
    /// </summary>
    public ExpanderToggleState PriceGridExpanderToggleState
    {
        get => _priceGridExpanderToggleState;
        set
        {
            // There is no equality check here, so assigning the same state still raises
            // PropertyChanged. Toggle bindings are refreshed on every layout update.
            _priceGridExpanderToggleState = value;
            RaisePropertyChanged(nameof(PriceGridExpanderToggleState));
        }
    }

    /// <summary>
    /// Gets or sets the state of the Scratch Pad expander toggle.
    /// </summary>
    public ExpanderToggleState ScratchPadExpanderToggleState
    {
        get => _scratchPadExpanderToggleState;
        set
        {
            _scratchPadExpanderToggleState = value;
            RaisePropertyChanged(nameof(ScratchPadExpanderToggleState));
        }
    }

    /// <summary>
    /// Gets or sets whether the Price Grid panel is shown.
    /// </summary>
    public bool ShowPriceGridPanel
    {
        get => _showPriceGridPanel;
        set
        {
            // Unlike most setters here, assigning an unchanged value raises no notification. The
            // layout service sets this flag on every call, so repeated calls with the same value
            // stay quiet.
            if (_showPriceGridPanel == value)
            {
                return;
            }
            _showPriceGridPanel = value;
            RaisePropertyChanged(nameof(ShowPriceGridPanel));
        }
    }

    /// <summary>
    /// Gets or sets whether the Scratch Pad panel is shown.
    /// </summary>
    public bool ShowScratchPadPanel
    {
        get => _showScratchPadPanel;
        set
        {
            // This uses the same guard as ShowPriceGridPanel: assigning the current value raises
            // no PropertyChanged.
            if (_showScratchPadPanel == value)
            {
                return;
            }
            _showScratchPadPanel = value;
            RaisePropertyChanged(nameof(ShowScratchPadPanel));
        }
    }

    /// <summary>
    /// Controls whether the main dashboard display is visible.
    /// </summary>
    public bool ShowDashboard
    {
        get => _showDashboard;
        set
        {
            _showDashboard = value;
            RaisePropertyChanged(nameof(ShowDashboard));
        }
    }

    /// <summary>
    /// Gets or sets whether the Price Grid expander popup is shown. It always notifies, even when
    /// the value is unchanged.
    /// </summary>
    public bool ShowPriceGridExpanderPopup
    {
        get => _showPriceGridExpanderPopup;
        set
        {
            _showPriceGridExpanderPopup = value;
            RaisePropertyChanged(nameof(ShowPriceGridExpanderPopup));
        }
    }

    /// <summary>
    /// Gets or sets whether the Scratch Pad expander popup is shown. It always notifies, even when
    /// the value is unchanged.
    /// </summary>
    public bool ShowScratchPadExpanderPopup
    {
        get => _showScratchPadExpanderPopup;
        set
        {
            _showScratchPadExpanderPopup = value;
            RaisePropertyChanged(nameof(ShowScratchPadExpanderPopup));
        }
    }
}
