/*
 * Builds the EFP band view model and ties it to validation, changed-value and parent-value
 * services, turning its SubscribeUpdates flag into subscribe or unsubscribe calls on all three.
 * When the flag turns true, each service receives a business-day connection from the injected data
 * source. When it turns false, each service is told to stop. Undo switches the flag off, reverts
 * the business-day rows through the injected undo service, then switches it back on, so the
 * services are detached during the revert and reconnected afterwards. CanUndoChanges is kept equal
 * to HasChanges and not IsBusy.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal sealed class EfpBandController : IEfpBandController, IDisposable
{
    private readonly IEfpValidationService _validationService;
    private readonly IEfpChangedService _changedService;
    private readonly IEfpParentValueChangedService _parentValueChangedService;

    private readonly CompositeDisposable _disposables = new();

    private bool _disposed;

    public EfpBandController(
        IEfpValidationService validationService,
        IEfpChangedService changedService,
        IEfpParentValueChangedService parentValueChangedService)
    {
        // The view model is created first and handed this controller, because the commands,
        // attachments and subscriptions below all need it.
        ViewModel = new EfpBand(this);
        _validationService = validationService;
        _changedService = changedService;
        _parentValueChangedService = parentValueChangedService;

        ViewModel.UndoCommand = new DelegateCommand(OnUndoCommand);

        // Only the validation and changed services receive the band; the parent-value service is
        // subscribed and disposed but never attached.
        _validationService.AttachBandInfo(ViewModel);
        _changedService.AttachBandInfo(ViewModel);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_disposables);

        // Recomputed whenever either property changes: HasChanges true with IsBusy true gives
        // false, so undo stays blocked while the band is busy.
        ViewModel.ObservePropertiesChanged(
                vm => vm.HasChanges, vm => vm.IsBusy)
            .Subscribe(vm => vm.CanUndoChanges = vm.HasChanges && !vm.IsBusy)
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~EfpBandController()
    {
        Dispose(false);
    }

    public EfpBand ViewModel { get; }

    /// <summary>
    /// Both injected properties stay null until set, and the subscribe and undo handlers use them,
    /// so SubscribeUpdates must not turn true before injection.
    /// </summary>
    [Inject]
    public IEfpUndoChangesService UndoChangesService { get; set; } = null!;

    [Inject]
    public IDailyPriceRowDataSourceService DataSourceService { get; set; } = null!;

    private void OnSubscribeUpdates()
    {
        // ConnectBusinessDays is called once for each service rather than shared between them.
        _validationService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
        _changedService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
        _parentValueChangedService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
    }

    private void OnUnsubscribeUpdates()
    {
        _validationService.UnsubscribeUpdates();
        _changedService.UnsubscribeUpdates();
        _parentValueChangedService.UnsubscribeUpdates();
    }

    private void OnUndoCommand()
    {
        ViewModel.SubscribeUpdates = false;
        UndoChangesService.UndoChanges(
            DataSourceService.BusinessDayRows());
        ViewModel.SubscribeUpdates = true;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// A second call returns at once; the finalizer path (disposing false) only sets the flag and
    /// releases nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposables.Dispose();
            _validationService.Dispose();
            _changedService.Dispose();
            _parentValueChangedService.Dispose();
        }

        _disposed = true;
    }
}
