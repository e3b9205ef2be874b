/*
 * Drives the roll prices progress dialog from the events of the roll prices progress update
 * service. An in-progress event opens the dialog and shows progress. A completed or failed event
 * hides the progress and shows the result with an OK button. The OK command clears every flag
 * before the next run. Events are not moved to the dispatcher here, so handlers run on the thread
 * that raised them.
 */
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class RollPricesDialogViewModelController : IRollPricesDialogViewModelController
    {
        private bool _disposed;

        private readonly CompositeDisposable _disposables = new();

        public ViewModels.RollPricesDialogViewModel ViewModel { get; } = new();

        public RollPricesDialogViewModelController(IRollPricesProgressUpdateService progressUpdateService)
        {
            ViewModel.DialogOkCommand = new DelegateCommand(OnDialogOkCommand);

            progressUpdateService.InProgress.Subscribe(_ => OnInProgress()).AddTo(_disposables);
            progressUpdateService.Completed.Subscribe(_ => OnCompleted()).AddTo(_disposables);
            progressUpdateService.Failed.Subscribe(_ => OnFailed()).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~RollPricesDialogViewModelController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only this handler opens the dialog. The completed and failed events assume it is already
        /// showing.
        /// </summary>
        private void OnInProgress()
        {
            ViewModel.ShowDialog = true;
            ViewModel.ShowProgress = true;
        }

        /// <summary>
        /// Leaves ShowDialog set, so the result stays visible until the user presses OK.
        /// </summary>
        private void OnCompleted()
        {
            ViewModel.ShowProgress = false;
            ViewModel.ShowCompleted = true;
            ViewModel.ShowOkButton = true;
        }

        private void OnFailed()
        {
            ViewModel.ShowProgress = false;
            ViewModel.ShowFailed = true;
            ViewModel.ShowOkButton = true;
        }

        /// <summary>
        /// Clears all five flags, so a completed or failed result from an earlier roll does not
        /// reappear when the next in-progress event reopens the dialog.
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
                // Ending the three subscriptions keeps later progress events from changing the
                // view model after disposal.
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}
