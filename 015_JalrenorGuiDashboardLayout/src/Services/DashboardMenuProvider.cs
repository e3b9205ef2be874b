/*
 * Builds the Markets navigation entries for the dashboard as a stream. MenuItems joins the saved
 * dashboard settings with a per-user IsCrudeReader flag, and GetDashboardMenuItems turns each pair
 * into a fresh list, mapping page numbers to page names through GetNameofDashboardPage. The list
 * is rebuilt whenever either input emits, and nothing is produced until both have emitted at least
 * once.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Services;

internal class DashboardMenuProvider : IDashboardMenuProvider
{
    private readonly IDashboardSettingsService _dashboardSettingsSettingsService;
    private readonly ICurveControlService _curveControlService;

    public DashboardMenuProvider( ICurveControlService curveControlService, IDashboardSettingsService dashboardSettingsService )
    {
        _curveControlService = curveControlService;
        _dashboardSettingsSettingsService = dashboardSettingsService;
    }
    public IObservable<IList<NavigationMenuItemViewModel>> MenuItems()
    {
        // Null settings payloads are dropped here, so a null never reaches GetDashboardMenuItems;
        // only the inner DashboardSettings collection is passed on.
        var dashboardSettings = _dashboardSettingsSettingsService.DashboardSettings
                                                                 .Where( s => s is not null )
                                                                 .Select( s => s.DashboardSettings );
        // Emissions with no user are ignored, and DistinctUntilChanged stops a repeat of the same
        // flag, such as a switch between two users with the same IsCrudeReader result, from
        // rebuilding the menu.
        var isCrude = _curveControlService.CurrentUser.Where( user => user != null )
                                                      .Select( user => user.IsCrudeReader() )
                                                      .DistinctUntilChanged();

        // CombineLatest waits for one value from each stream, then calls GetDashboardMenuItems
        // again with the latest pair each time either side emits.
        return dashboardSettings.CombineLatest( isCrude, GetDashboardMenuItems );
    }

    private static IList<NavigationMenuItemViewModel> GetDashboardMenuItems( ICollection<DashboardSettings> dashboardSettings, bool isCrude )
    {

        var menuItemViewModels = new List<NavigationMenuItemViewModel>();

        // The default page 1 entry is used only when the collection is empty, so settings whose
        // page numbers all fall outside 1 to 10 give an empty dashboard list.
        if ( dashboardSettings.Count == 0 )
        {
            var dashboardMenuItem = new NavigationMenuItemViewModel( Headers.PriceDashboard, MenuType.Markets, "DashboardPage1", 1 ) { ShowInPreview = true };
            menuItemViewModels.Add( dashboardMenuItem );
        }
        else
        {
            foreach( var dashboardSetting in dashboardSettings )
            {
                var pageName = GetNameofDashboardPage( dashboardSetting.PageNumber );

                // Pages with no name are skipped; for example, settings on pages 2 and 12 give one
                // entry, DashboardPage2.
                if ( pageName is not null )
                {
                    var dashboardMenuItem = new NavigationMenuItemViewModel( dashboardSetting.Name, MenuType.Markets, pageName, dashboardSetting.PageNumber ) { ShowInPreview = true };
                    menuItemViewModels.Add( dashboardMenuItem );
                }
            }
        }

        // The daily pricing entry is appended after all dashboard pages, and only when the flag is
        // true; it carries page number 0 and a separator.
        if ( !isCrude )
            return menuItemViewModels;

        var dailyPricingMenuItem = new NavigationMenuItemViewModel( MenuHeaders.DatedBrent, MenuType.MarketsDaily, "DailyPricingPage", 0 ) { ShowInPreview = true, ShowSeparator = true };
        menuItemViewModels.Add( dailyPricingMenuItem );

        return menuItemViewModels;
    }

    /// <summary>
    /// Returns null for any number outside 1 to 10, which the caller treats as skip.
    /// </summary>
    private static string? GetNameofDashboardPage( int pageNumber ) =>
        pageNumber switch
        {
            1 => "DashboardPage1",
            2 => "DashboardPage2",
            3 => "DashboardPage3",
            4 => "DashboardPage4",
            5 => "DashboardPage5",
            6 => "DashboardPage6",
            7 => "DashboardPage7",
            8 => "DashboardPage8",
            9 => "DashboardPage9",
            10 => "DashboardPage10",
            _ => null
        };
}
