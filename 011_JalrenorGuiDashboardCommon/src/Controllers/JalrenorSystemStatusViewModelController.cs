/*
 * Builds the system status panel's view model from two sources: service status notifications from
 * the curve control service and curve length errors from the price curve validation service. The
 * lookup provider groups status notifications per subsystem. The controller then stores the GUI,
 * price feed and chat scraper rows, derives a summary status and collects their action messages.
 * Each curve error becomes an override message. Both paths finish in CalculateSummaryHasActions,
 * which reads the flag each path last wrote, so the summary text combines the latest state from
 * both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controllers
{
    public sealed class JalrenorSystemStatusViewModelController : IJalrenorSystemStatusViewModelController
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ISubSystemStatusLookupProvider _statusLookupProvider;
        private bool _disposed;

        public JalrenorSystemStatusViewModel ViewModel { get; } = new JalrenorSystemStatusViewModel();

        public JalrenorSystemStatusViewModelController(
            ICurveControlService curveControlService,
            ISubSystemStatusLookupProvider statusLookupProvider,
            IPriceCurveLengthValidationService priceCurveLengthValidationService,
            ISchedulerProvider schedulerProvider)
        {
            _statusLookupProvider = statusLookupProvider;

            // ShowDetails is only ever set to true here.
            ViewModel.ShowDetailsCommand = new DelegateCommand(() => { ViewModel.ShowDetails = true; });

            // Null batches are dropped. The lookup is built before ObserveOn, on the thread that
            // delivers the notification; only the view model updates are moved to the dispatcher.
            curveControlService.ServiceStatusNotifications
                .Where(status => status != null)
                .SubscribeOn(schedulerProvider.TaskPool)
                .Select(GetSystemStatusLookup)
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(OnStatusNotifications)
                .AddTo(_disposables);

            priceCurveLengthValidationService.CurveLengthErrors
                .Where(curves => curves != null)
                .Select(FormatManualCurveErrors)
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(OnPriceCurveValidation)
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~JalrenorSystemStatusViewModelController() => Dispose(false);

        private Dictionary<SubSystem, SystemStatusRowViewModel> GetSystemStatusLookup(
            IList<ServiceStatusNotification> statusNotifications)

            => _statusLookupProvider.GetSubSystemStatusLookup(statusNotifications);

        /// <summary>
        /// A subsystem absent from the lookup keeps its previous row. For example, a batch holding
        /// only PriceFeed leaves the earlier GUI row in place, and the summary below still uses it.
        /// </summary>
        private void OnStatusNotifications(Dictionary<SubSystem, SystemStatusRowViewModel> statusGroups)
        {
            if (statusGroups.TryGetValue(SubSystem.JalrenorGui, out SystemStatusRowViewModel guiStatus))
                ViewModel.JalrenorGuiSystemStatus = guiStatus;

            if (statusGroups.TryGetValue(SubSystem.PriceFeed, out SystemStatusRowViewModel priceFeedStatus))
                ViewModel.PriceFeedDsxStatus = priceFeedStatus;

            if (statusGroups.TryGetValue(SubSystem.ChatScraper, out SystemStatusRowViewModel chatScraperStatus))
                ViewModel.ChatScraperStatus = chatScraperStatus;

            ViewModel.SummaryStatus = GetSummarySystemStatus();
            ViewModel.StatusActions = GetStatusActions();
            ViewModel.HasStatusActions = ViewModel.StatusActions.Any();

            CalculateSummaryHasActions();
        }

        /// <summary>
        /// Returns Error if the GUI or price feed row is missing or in Error, and Warning if either
        /// is in Warning or the chat scraper is in Error or Warning; otherwise Ok. The chat scraper
        /// can never raise Error on its own: GUI Ok, price feed Ok and scraper Error give Warning.
        /// A missing scraper row is ignored.
        /// </summary>
        private JalrenorSystemStatus GetSummarySystemStatus()
        {
            if (ViewModel.JalrenorGuiSystemStatus == null || ViewModel.PriceFeedDsxStatus == null)
                return JalrenorSystemStatus.Error;

            if (ViewModel.JalrenorGuiSystemStatus.Status == JalrenorSystemStatus.Error ||
                ViewModel.PriceFeedDsxStatus.Status == JalrenorSystemStatus.Error)
            {
                return JalrenorSystemStatus.Error;
            }

            if (ViewModel.JalrenorGuiSystemStatus.Status == JalrenorSystemStatus.Warning ||
                ViewModel.PriceFeedDsxStatus.Status == JalrenorSystemStatus.Warning ||
                (ViewModel.ChatScraperStatus != null &&
                 ViewModel.ChatScraperStatus.Status.In(JalrenorSystemStatus.Error, JalrenorSystemStatus.Warning)))
            {
                return JalrenorSystemStatus.Warning;
            }

            return JalrenorSystemStatus.Ok;
        }

        /// <summary>
        /// Joins the action messages in a fixed order: GUI, then price feed, then chat scraper.
        /// Rows or message lists that are missing or empty are skipped.
        /// </summary>
        private List<string> GetStatusActions()
        {
            var actions = new List<string>();

            // GetValueOrDefault turns a null row or a null message list into false.
            if ((ViewModel.JalrenorGuiSystemStatus?.ActionMessages?.Any()).GetValueOrDefault())
                actions.AddRange(ViewModel.JalrenorGuiSystemStatus.ActionMessages);

            if ((ViewModel.PriceFeedDsxStatus?.ActionMessages?.Any()).GetValueOrDefault())
                actions.AddRange(ViewModel.PriceFeedDsxStatus.ActionMessages);

            if ((ViewModel.ChatScraperStatus?.ActionMessages?.Any()).GetValueOrDefault())
                actions.AddRange(ViewModel.ChatScraperStatus.ActionMessages);

            return actions;
        }

        /// <summary>
        /// Each validation batch fully replaces the previous list, so an empty batch clears the
        /// validation actions.
        /// </summary>
        private void OnPriceCurveValidation(IList<string> errors)
        {
            ViewModel.ValidationActions = errors;
            ViewModel.HasValidationActions = ViewModel.ValidationActions.Any();

            CalculateSummaryHasActions();
        }

        /// <summary>
        /// For example, ["A", "B"] becomes ["A requires 1 or more overrides", "B requires 1 or more
        /// overrides"].
        /// </summary>
        private static IList<string> FormatManualCurveErrors(IEnumerable<string> curves) =>
            curves.Select(c => c + " requires 1 or more overrides").ToList();

        private void CalculateSummaryHasActions()
        {
            // True if either the status path or the validation path last left a non-empty list.
            ViewModel.HasActions = ViewModel.HasStatusActions || ViewModel.HasValidationActions;

            // Example: "JALRENOR System Status : <status description> with Actions Required" when
            // either list has entries.
            ViewModel.SummaryStatusText = ViewModel.HasActions ?
                $"JALRENOR System Status : {ViewModel.SummaryStatus.ToEnumDescription()} with Actions Required" :
                $"JALRENOR System Status : {ViewModel.SummaryStatus.ToEnumDescription()}";
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Guarded by _disposed. Subscriptions are released only on an explicit Dispose, not from
        /// the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing) _disposables.Dispose();
            _disposed = true;
        }
    }
}
