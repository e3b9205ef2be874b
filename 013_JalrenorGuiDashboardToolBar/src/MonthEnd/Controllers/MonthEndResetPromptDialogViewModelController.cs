/*
 * Shows the month-end reset confirmation prompt and reports the user's answer. A ShowDialog event
 * from the confirmation service opens the prompt. Yes and No both close it and pass the answer
 * back to the same service. A confirmation on that service's ConfirmReset stream is what starts
 * the reset in the reset view model controller.
 */
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class MonthEndResetPromptDialogViewModelController : IMonthEndResetPromptDialogViewModelController
    {
        private readonly IMonthEndResetDialogConfirmationService _dialogConfirmationService;

        private bool _disposed;

        private readonly CompositeDisposable _disposables = new();

        public ViewModels.MonthEndResetPromptDialogViewModel ViewModel { get; } = new();

        public MonthEndResetPromptDialogViewModelController(IMonthEndResetDialogConfirmationService dialogConfirmationService)
        {
            _dialogConfirmationService = dialogConfirmationService;
            ViewModel.DialogYesCommand = new DelegateCommand(OnDialogYesCommand);
            ViewModel.DialogNoCommand = new DelegateCommand(OnDialogNoCommand);

            // The prompt opens on every ShowDialog event, with no check of whether it is already
            // open.
            _dialogConfirmationService.ShowDialog.Subscribe(_ => { ViewModel.ShowDialog = true; }).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~MonthEndResetPromptDialogViewModelController()
        {
            Dispose(false);
        }

        /// <summary>
        /// ShowDialog is already false when the confirmation reaches the service's subscribers.
        /// </summary>
        private void OnDialogYesCommand()
        {
            ViewModel.ShowDialog = false;
            _dialogConfirmationService.SetConfirmReset();
        }

        /// <summary>
        /// Behaves like the Yes command, except that it reports a cancel instead of a confirmation.
        /// </summary>
        private void OnDialogNoCommand()
        {
            ViewModel.ShowDialog = false;
            _dialogConfirmationService.SetCancelReset();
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
                // Only the ShowDialog subscription is held. The commands need no cleanup here.
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}
