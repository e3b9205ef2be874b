/*
 * Mirrors each popup notification raised by the notification service into the footer view model.
 * The constructor subscribes once. Each event turns the popup on and copies its two message lines.
 * Disposing ends the subscription.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

internal sealed class FooterViewModelController : IFooterViewModelController
{
    private bool _disposed;
    private readonly CompositeDisposable _disposables = [];

    public FooterViewModel ViewModel { get; } = new FooterViewModel();

    public FooterViewModelController(IPopupNotificationService popupNotificationService)
    {
        popupNotificationService.OnPopupNotification
            .Subscribe(ShowPopupNotification)
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~FooterViewModelController() => Dispose(disposing: false);

    private void ShowPopupNotification(PopupNotificationArgs args)
    {
        // Each notification overwrites both lines, so the footer shows only the latest message.
        ViewModel.ShowPopupNotification = true;
        ViewModel.PopupMessageLine1 = args.MessageLine1;
        ViewModel.PopupMessageLine2 = args.MessageLine2;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        // Repeat calls return early. The finalizer path skips the subscription and only sets the
        // flag.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
