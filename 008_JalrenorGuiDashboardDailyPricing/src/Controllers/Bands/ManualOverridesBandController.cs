/*
 * Controls the manual overrides band by tying its view model to a change-tracking service and a
 * validation service, registering the band's linked curve for editing, and offering an undo
 * command. While the view model's SubscribeUpdates is true, the change service watches the week
 * and business-day rows and the validation service watches the business-day rows. Setting it to
 * false detaches both services. The undo command uses that switch to pause both services while it
 * removes new rows and restores the business-day rows.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal sealed class ManualOverridesBandController : IManualOverridesBandController
{
    private readonly IManualOverridesChangedService    _changedService;
    private readonly IManualOverridesValidationService _validationService;
    private readonly ICurveEditRegistrationService     _curveEditRegistrationService;
    /// <summary>
    /// Holds the view model subscriptions created in the constructor.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    private          bool                _disposed;

    public ManualOverridesBand ViewModel { get; }
    [Inject] public IManualOverridesUndoChangesService UndoChangesService { get; set; }
    [Inject] public IDailyPriceRowDataSourceService    DataSourceService { get; set; }


    private void OnSubscribeUpdates()
    {
        _changedService.SubscribeUpdates(DataSourceService.ConnectWeeksAndBusinessDays());
        _validationService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
    }

    private void OnUnsubscribeUpdates()
    {
        _changedService.UnsubscribeUpdates();
        _validationService.UnsubscribeUpdates();
    }

    private void RegisterCurveEdit()
    {
        // The curve is registered under the linked curve's Id, the same key Dispose passes to
        // UnRegisterCurve.
        _curveEditRegistrationService.RegisterCurve(ViewModel, ViewModel.LinkedCurve.Id);
    }

    private void OnUndoCommand()
    {
        // Turning updates off before removing rows and undoing changes keeps the services from
        // reacting to rows mid-edit; turning them back on resubscribes them to new connections
        // from the data source.
        ViewModel.SubscribeUpdates = false;
        DataSourceService.RemoveNewRows();
        UndoChangesService.UndoChanges(DataSourceService.BusinessDayRows());
        ViewModel.SubscribeUpdates = true;
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _changedService.Dispose();
            _validationService.Dispose();
            // Unregisters the curve with the Id used in RegisterCurveEdit.
            _curveEditRegistrationService.UnRegisterCurve(ViewModel.LinkedCurve.Id);
        }

        _disposed = true;
    }



    public ManualOverridesBandController(IManualOverridesChangedService changedService,
                                         IManualOverridesValidationService validationService,
                                         ICurveEditRegistrationService curveEditRegistrationService)
    {
        ViewModel = new(this);
        _changedService = changedService;
        _validationService = validationService;
        _curveEditRegistrationService = curveEditRegistrationService;

        ViewModel.UndoCommand = new DelegateCommand(OnUndoCommand);

        // Both services receive the view model before any SubscribeUpdates subscription can fire.
        _changedService.AttachBandInfo(ViewModel);
        _validationService.AttachBandInfo(ViewModel);

        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_disposables);

        // Take(1) registers the curve only on the first switch to true, so the off/on toggle in
        // OnUndoCommand does not register it again.
        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Take(1)
            .Subscribe(_ => RegisterCurveEdit())
            .AddTo(_disposables);

        // Undo is offered only while the band has changes and is not busy, for example not while a
        // curve update has set IsBusy on the band.
        ViewModel
            .ObservePropertiesChanged(vm => vm.HasChanges,
                                      vm => vm.IsBusy
            )
            .Subscribe(vm => vm.CanUndoChanges = vm.HasChanges && !vm.IsBusy)
            .AddTo(_disposables);
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~ManualOverridesBandController()
    {
        // The finalizer path passes false, so the services are not disposed and the curve is not
        // unregistered.
        Dispose(false);
    }
}
