/*
 * Builds a price-grid toolbar view model and decides when its three commands are enabled. Filter
 * and settings are enabled while the grid is idle and the markets filter is closed. Remove is
 * enabled while the grid is idle and the dashboard settings list has more than one entry.
 * CalculateCommands runs again whenever settings arrive or either of two watched view-model
 * properties changes, and then asks each command to requery. The view model receives this
 * controller and disposes it when the view model itself is disposed.
 */
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers
{
    internal sealed class PriceGridToolBarController : IPriceGridToolBarController
    {
        public PriceGridToolBarViewModel ViewModel { get; }

        /// <summary>
        /// True when the latest settings list had more than one entry; it is false until the first
        /// non-null settings arrive, so remove stays disabled until then.
        /// </summary>
        private bool _multipleDashboards;
        private bool _disposed;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public PriceGridToolBarController(IDashboardSettingsService dashboardSettingsService)
        {
            // The view model is given this controller, so disposing the view model also disposes
            // this controller and its subscriptions.
            ViewModel = new PriceGridToolBarViewModel(this);

            // Running it sets ShowMarketsFilter, which the watch below turns into a recalculation
            // that disables this command and the settings command while the filter is shown.
            ViewModel.FilterMarketsCommand = new DelegateCommand(
                () => { ViewModel.ShowMarketsFilter = true; },
                () => ViewModel.FilterSettingsEnabled);

            // ShowPriceGridSettings is not watched, so opening the settings does not change which
            // commands are enabled.
            ViewModel.PriceGridSettingsCommand = new DelegateCommand(
                () => { ViewModel.ShowPriceGridSettings = true; },
                () => ViewModel.FilterSettingsEnabled);

            ViewModel.RemoveDashboardCommand = new DelegateCommand(
                ViewModel.RaiseRemoveDashboard,
                () => ViewModel.RemoveDashboardEnabled);

            // Null settings snapshots are dropped, and each remaining one passes its inner
            // DashboardSettings list on.
            dashboardSettingsService.DashboardSettings.Where(settings =>  settings != null)
                             .Select(settings => settings.DashboardSettings)
                             .Subscribe(OnDashboardSettings)
                             .AddTo(_disposables);

            ViewModel.ObservePropertiesChanged(
                    vm => vm.ShowMarketsFilter,
                    vm => vm.PriceGridIsBusy)
                .Subscribe(_ => CalculateCommands())
                .AddTo(_disposables);
        }
        [ExcludeFromCodeCoverage]
        ~PriceGridToolBarController()
        {
            Dispose(false);
        }

        private void CalculateCommands()
        {
            // Two dashboards and an idle grid enable remove; one dashboard, or a busy grid,
            // disables it.
            ViewModel.RemoveDashboardEnabled = _multipleDashboards && !ViewModel.PriceGridIsBusy;
            ViewModel.FilterSettingsEnabled = !ViewModel.PriceGridIsBusy && !ViewModel.ShowMarketsFilter;
            // The can-execute checks read these flags, so each command must be requeried after the
            // flags change or the button keeps its old state.
            ViewModel.FilterMarketsCommand.RaiseCanExecuteChanged();
            ViewModel.PriceGridSettingsCommand.RaiseCanExecuteChanged();
            ViewModel.RemoveDashboardCommand.RaiseCanExecuteChanged();
        }

        private void OnDashboardSettings(IList<DashboardSettings> dashboardSettings)
        {
            // Two or more dashboards allow removal; zero or one does not.
            _multipleDashboards = dashboardSettings.Count > 1;
            CalculateCommands();
        }

        #region IDisposable Support

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposables.Dispose();
            }

            _disposed = true;
        }
        #endregion

    }
}
