/*
 * Drives the month-end reset progress dialog from the events of the progress update service. An
 * in-progress event opens the dialog with its progress indicator. A completed or failed event
 * replaces the indicator with the matching result and an OK button. The OK command hides
 * everything again, ready for the next run. These subscriptions are not moved to the dispatcher,
 * so handlers run on whatever thread the service raises the events on.
 */
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class MonthEndResetDialogViewModelController : IMonthEndResetDialogViewModelController
    {
        private bool _disposed;

        private readonly CompositeDisposable _disposables = new();

        public ViewModels.MonthEndResetDialogViewModel ViewModel { get; } = new();

        public MonthEndResetDialogViewModelController(IMonthEndResetProgressUpdateService progressUpdateService)
        {
            ViewModel.DialogOkCommand = new DelegateCommand(OnDialogOkCommand);

            progressUpdateService.InProgress.Subscribe(_ => OnInProgress()).AddTo(_disposables);
            progressUpdateService.Completed.Subscribe(_ => OnCompleted()).AddTo(_disposables);
            progressUpdateService.Failed.Subscribe(_ => OnFailed()).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~MonthEndResetDialogViewModelController()
        {
            Dispose(false);
        }

        private void OnInProgress()
        {
            ViewModel.ShowDialog = true;
            ViewModel.ShowProgress = true;
        }

        /// <summary>
        /// Leaves ShowDialog as OnInProgress set it, so the dialog stays open until the user
        /// presses OK.
        /// </summary>
        private void OnCompleted()
        {
            ViewModel.ShowProgress = false;
            ViewModel.ShowCompleted = true;
            ViewModel.ShowOkButton = true;
        }

        /// <summary>
        /// Mirrors OnCompleted, but sets the failure flag instead of the completed flag.
        /// </summary>
        private void OnFailed()
        {
            ViewModel.ShowProgress = false;
            ViewModel.ShowFailed = true;
            ViewModel.ShowOkButton = true;
        }

        /// <summary>
        /// Clears all five flags. Otherwise a completed or failed result from an earlier run would
        /// show again when the next in-progress event reopens the dialog.
        /// </summary>
        private void OnDialogOkCommand()
        {
            ViewModel.ShowDialog = false;
            ViewModel.ShowProgress = false;
            ViewModel.ShowCompleted = false;
            ViewModel.ShowFailed = false;
            ViewModel.ShowOkButton = false;
        }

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
                // Ending the three subscriptions stops progress events from changing the view
                // model after disposal.
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}
