/*
 * Defers attaching the tenor premium view model to its services until the view model shows they
 * are needed. When the model allows margins and the user is the publisher or margins are shown,
 * the changed and margins validation services are attached. When the model allows margins and
 * margins are shown, the presentation service is attached. Each attachment happens at most once,
 * and disposal releases all three services along with any pending subscriptions.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

#pragma warning disable S3358

namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

internal sealed class TenorPremiumViewModelController : ITenorPremiumViewModelController, IDisposable
{
    private readonly ITenorPremiumPresentationService _tenorPremiumPresentationService;
    private readonly ITenorPremiumChangedService _tenorPremiumChangedService;
    private readonly ITenorMarginsValidationService _tenorMarginsValidationService;
    private bool _disposed;
    private readonly CompositeDisposable _disposables = new();

    public TenorPremiumViewModel ViewModel { get; } = new();

    public TenorPremiumViewModelController(
        ITenorPremiumPresentationService tenorPremiumPresentationService,
        ITenorPremiumChangedService tenorPremiumChangedService,
        ITenorMarginsValidationService tenorMarginsValidationService)
    {
        _tenorPremiumPresentationService = tenorPremiumPresentationService;
        _tenorPremiumChangedService = tenorPremiumChangedService;
        _tenorMarginsValidationService = tenorMarginsValidationService;
        
        ViewModel
            .ObservePropertiesChanged(
                vm => vm.IsCurrentUserPublisher,
                vm => vm.ShowMargins)
            .Where(
                vm => ViewModel.Model().CanApplyMargins &&
                      (vm.IsCurrentUserPublisher || vm.ShowMargins))
            .Take(1)
            .Subscribe(
                _ =>
                {
                    _tenorPremiumChangedService.Attach(ViewModel);
                    _tenorMarginsValidationService.AttachPremium(ViewModel);
                })
            .AddTo(_disposables);

        // Showing margins is required here; being the publisher alone does not attach the
        // presentation service.
        ViewModel
            .ObservePropertyChanged(vm => vm.ShowMargins)
            .Where(
                vm => ViewModel.Model().CanApplyMargins && vm.ShowMargins)
            .Take(1)
            .Subscribe(
                _ => _tenorPremiumPresentationService.Attach(ViewModel))
            .AddTo(_disposables);
    }
    
    [ExcludeFromCodeCoverage]
    ~TenorPremiumViewModelController()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(obj: this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _tenorPremiumChangedService.Dispose();
            _tenorMarginsValidationService.Dispose();
            _tenorPremiumPresentationService.Dispose();
            _disposables.Dispose();
        }

        _disposed = true;
    }
}

#pragma warning restore S3358
