/*
 * Shows the roll prices confirmation prompt and reports the user's answer. A ShowDialog event from
 * the roll prices confirmation service opens the prompt. Yes and No both close it and call the
 * matching confirm or cancel method on that same service, which passes the answer on. Only the
 * ShowDialog subscription is owned here, and disposal ends it.
 */
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class RollPricesPromptDialogViewModelController : IRollPricesPromptDialogViewModelController
    {
        private readonly IRollPricesDialogConfirmationService _dialogConfirmationService;

        private bool _disposed;

        private readonly CompositeDisposable _disposables = new();

        public ViewModels.RollPricesPromptDialogViewModel ViewModel { get; } = new();

        public RollPricesPromptDialogViewModelController(IRollPricesDialogConfirmationService dialogConfirmationService)
        {
            _dialogConfirmationService = dialogConfirmationService;
            ViewModel.DialogYesCommand = new DelegateCommand(OnDialogYesCommand);
            ViewModel.DialogNoCommand = new DelegateCommand(OnDialogNoCommand);

            // The prompt opens on every ShowDialog event, with no check of whether it is already
            // open.
            _dialogConfirmationService.ShowDialog.Subscribe(_ => { ViewModel.ShowDialog = true; }).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~RollPricesPromptDialogViewModelController()
        {
            Dispose(false);
        }

        /// <summary>
        /// The prompt is closed before the confirmation is reported, so ShowDialog is false by the
        /// time any subscriber reacts.
        /// </summary>
        private void OnDialogYesCommand()
        {
            ViewModel.ShowDialog = false;
            _dialogConfirmationService.SetConfirmRollPrices();
        }

        /// <summary>
        /// Behaves like the Yes command, except that it calls the cancel method instead of the
        /// confirm method.
        /// </summary>
        private void OnDialogNoCommand()
        {
            ViewModel.ShowDialog = false;
            _dialogConfirmationService.SetCancelRollPrices();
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
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}
