/*
 * Holds whether the scratch-pad navigation and help popups have been confirmed, as two streams
 * that start at null, meaning not yet known. The first non-null dashboard settings fill both
 * streams from their info settings. The confirm methods store true in the dashboard settings, then
 * emit true and complete the stream. The cancel method only emits and completes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    /// <summary>
    /// A singleton service that handles event information popup confirmations for a scratch pad.
    /// </summary>
    internal sealed class ScratchPadInfoConfirmationService : IScratchPadInfoConfirmationService
    {
        private readonly IDashboardSettingsService _dashboardSettingsService;

        /// <summary>
        /// BehaviorSubject replays its latest value to each new subscriber; null stands for
        /// "settings not loaded yet".
        /// </summary>
        private readonly BehaviorSubject<bool?> _scratchPadNavigationConfirmed = new BehaviorSubject<bool?>(null);
        private readonly BehaviorSubject<bool?> _scratchPadHelpConfirmed = new BehaviorSubject<bool?>(null);

        private readonly IDisposable _disposable;
        private bool _disposed;

        //_____________________________________________________________________

        public ScratchPadInfoConfirmationService(IDashboardSettingsService dashboardSettingsService)
        {
            _dashboardSettingsService = dashboardSettingsService;

            // Where and Take(1) use only the first non-null settings, so later settings changes do
            // not reach the streams; the subscription is kept so Dispose can end it.
            _disposable = _dashboardSettingsService.DashboardSettings
                                                         .Where(settings => settings is not null)
                                                         .Take(1)
                                                         .Subscribe(settings => OnInfoSettings(settings.InfoSettings));
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        ~ScratchPadInfoConfirmationService()
        {
            Dispose(false);
        }

        //_____________________________________________________________________
        
        /// <inheritdoc />
        public IObservable<bool?> ScratchPadNavigationConfirmed => _scratchPadNavigationConfirmed.AsObservable();

        //_____________________________________________________________________

        /// <inheritdoc />
        public IObservable<bool?> ScratchPadHelpConfirmed => _scratchPadHelpConfirmed.AsObservable();

        //_____________________________________________________________________

        /// <inheritdoc />
        public void ConfirmNavigation()
        {
            // The setting is written before the stream emits. Completing after OnNext(true) makes
            // true the final value; any later OnNext, including one from OnInfoSettings, has no
            // effect.
            _dashboardSettingsService.UpdateScratchPadNavigationConfirmed(true);

            _scratchPadNavigationConfirmed.OnNext(true);
            _scratchPadNavigationConfirmed.OnCompleted();
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void ConfirmHelp()
        {
            _dashboardSettingsService.UpdateScratchPadHelpConfirmed(true);

            _scratchPadHelpConfirmed.OnNext(true);
            _scratchPadHelpConfirmed.OnCompleted();
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void CancelHelp()
        {
            // For subscribers this looks the same as ConfirmHelp: true, then completion.
            _scratchPadHelpConfirmed.OnNext(true);  //No need to update the settings - the next time the popup will be shown by default
            _scratchPadHelpConfirmed.OnCompleted();
        }

        //_____________________________________________________________________

        private void OnInfoSettings(DashboardInfoSettings infoSettings)
        {
            // Fills both streams from the loaded settings; a stream already completed by a confirm
            // or cancel ignores this value.
            _scratchPadNavigationConfirmed.OnNext(infoSettings.ScratchPadNavigationConfirmed);
            _scratchPadHelpConfirmed.OnNext(infoSettings.ScratchPadHelpConfirmed);
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        //_____________________________________________________________________

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Only the settings subscription is disposed; the two subjects are left as they are.
            if (disposing) _disposable.Dispose();

            _disposed = true;
        }
    }
}
