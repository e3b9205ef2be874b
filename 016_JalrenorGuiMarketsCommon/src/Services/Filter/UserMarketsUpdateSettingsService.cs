/*
 * Saves the selected markets to the dashboard settings of one page whenever the reason service
 * publishes a filter change. Initialize subscribes to UserMarketsFilter and ignores any reason not
 * listed, such as MarketsLoaded, so the initial load never writes settings. Each accepted update
 * maps the selected markets to FilterSettingsItem entries of linked curve and price curve id and
 * passes them with the page number to UpdateFilterSettings. Dispose ends that subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    internal sealed class UserMarketsUpdateSettingsService : IUserMarketsUpdateSettingsService
    {
        private readonly IDashboardSettingsService _dashboardSettingsService;
        private IDisposable _disposable;
        private bool _disposed;

        public UserMarketsUpdateSettingsService(IDashboardSettingsService dashboardSettingsService)
        {
            _dashboardSettingsService = dashboardSettingsService;
        }

        [ExcludeFromCodeCoverage]
        ~UserMarketsUpdateSettingsService()
        {
            Dispose(false);
        }

        public void Initialize(IUserMarketsUpdateReasonService updateReasonService, int pageNumber)
        {
            _disposable = updateReasonService.UserMarketsFilter
                .Where(args => args.Reason.In(new[]
                {
                    UserMarketsFilterUpdateReason.ManualSelection,
                    UserMarketsFilterUpdateReason.ManualSelectionRemovedCurvesOnly,
                    UserMarketsFilterUpdateReason.PublicationSettings,
                    UserMarketsFilterUpdateReason.SelectedCurveDefinitionRemoved,
                }))
                .Subscribe(args =>
                {
                    // pageNumber is captured by the closure and stays fixed for the life of the
                    // subscription.
                    OnUserMarkets(args.UserMarkets, pageNumber);
                });
        }

        private void OnUserMarkets(IList<UserMarket> userMarkets, int pageNumber)
        {
            // An empty list, e.g. after the last selected curve was removed, is still passed to
            // UpdateFilterSettings.
            var viewMarkets = userMarkets.Where(m => m.IsSelected).Select(m => new FilterSettingsItem(m.LinkedCurve, m.PriceCurveId)).ToList();

            _dashboardSettingsService.UpdateFilterSettings(viewMarkets, pageNumber, false);
        }

        #region IDisposable
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing.
            if (_disposed) return;

            if (disposing)
            {
                this._disposable.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}
