/*
 * Shows and hides a generic error message dialog for requests from the error message dialog
 * service. Each request on OnShowDialog is moved to the dispatcher, where the controller copies
 * the header, messages and send-feedback flag into the view model and then opens the dialog. The
 * OK command closes the dialog and clears the header and messages. Disposing stops listening for
 * requests.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controllers
{
    public sealed class ErrorMessageDialogViewModelController : IErrorMessageDialogViewModelController
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private bool _disposed;

        public MessageErrorDialogViewModel ViewModel { get; } = new MessageErrorDialogViewModel();

        public ErrorMessageDialogViewModelController(IErrorMessageDialogService errorMessageDialogService, ISchedulerProvider schedulerProvider)
        {
            ViewModel.DialogOkCommand = new DelegateCommand(OnCloseDialog);

            errorMessageDialogService
                .OnShowDialog
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(OnShowMessageDialog)
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~ErrorMessageDialogViewModelController() => Dispose(false);

        /// <summary>
        /// ShowSendFeedback is left as it is, because the next request always overwrites it.
        /// </summary>
        private void OnCloseDialog()
        {
            ViewModel.ShowDialog = false;
            ViewModel.Header = null;
            ViewModel.DialogMessages = null;
        }

        private void OnShowMessageDialog(ErrorMessageDialogArgs args)
        {
            ViewModel.Header = args.Header;
            ViewModel.DialogMessages = args.Messages;
            ViewModel.ShowSendFeedback = args.ShowSendFeedback;
            // The content is set before ShowDialog, so it is already in place when the dialog is
            // shown.
            ViewModel.ShowDialog = true;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Guarded by _disposed so it runs only once. Subscriptions are released only when
        /// disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing) _disposables?.Dispose();
            _disposed = true;
        }
    }
}
