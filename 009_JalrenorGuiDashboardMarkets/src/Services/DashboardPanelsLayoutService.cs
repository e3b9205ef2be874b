/*
 * Sets the dashboard's panel visibility flags and expander states from two requested flags. The
 * result is the grid alone maximised, the scratch pad alone maximised, or both expanded.
 * Visibility is assigned first because the expander branches read it back from the view model.
 */
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;

namespace Jalrenor.Gui.Dashboard.Markets.Services;

internal class DashboardPanelsLayoutService : IDashboardPanelsLayoutService
{
    /// <summary>
    /// Example: (false, true) leaves the grid hidden, so the scratch pad is maximised.
    /// </summary>
    public void UpdatePanelsDisplay(MarketsDashboardViewModel dashboard, bool showPriceGrid, bool showScratchPad)
    {
        // ── Neither panel requested → PG only ──
        if (!showPriceGrid && !showScratchPad)
        {
            // Requesting neither still shows the grid, so one panel is always visible.
            dashboard.ShowPriceGridPanel = true;
        }
        else
        {
            dashboard.ShowPriceGridPanel = showPriceGrid;
        }

        dashboard.ShowScratchPadPanel = showScratchPad;

        // ── PG visible, SP hidden → PG fullscreen ──
        if (dashboard.ShowPriceGridPanel)
        {
            if (!dashboard.ShowScratchPadPanel)
            {
                dashboard.PriceGridExpanderToggleState = ExpanderToggleState.Maximised;
                dashboard.ScratchPadExpanderToggleState = ExpanderToggleState.Collapsed;
                return;
            }
        }
        // ── PG collapsed, SP visible → SP fullscreen ──
        else if (dashboard.ShowScratchPadPanel)
        {
            dashboard.PriceGridExpanderToggleState = ExpanderToggleState.Collapsed;
            dashboard.ScratchPadExpanderToggleState = ExpanderToggleState.Maximised;
            return;
        }

        // ── Both visible → both expanded ──
        dashboard.PriceGridExpanderToggleState = ExpanderToggleState.Expanded;
        dashboard.ScratchPadExpanderToggleState = ExpanderToggleState.Expanded;
    }
}
