/*
 * Drives one price-curve publisher row. It builds the view model with an assume command, then
 * builds or tears down a set of reactive subscriptions as the view model's SubscribeUpdates flag
 * flips. While subscribed, it recomputes permissions from the current-user stream. It compares
 * each edited flag and timeout against the stored PriceCurveSetting to set the matching change
 * flags and HasChanged, and a parent pushes its edits to its children. The two SubscribeUpdates
 * watches live as long as the controller. The other subscriptions are rebuilt on each subscribe
 * and released on unsubscribe or dispose.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.CurveSettings.Services.Calculators;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

using Prism.Commands;

namespace Jalrenor.Gui.CurveSettings.Controllers;

internal sealed class PriceCurvePublisherViewModelController : IPriceCurvePublisherViewModelController
{
    /// <summary>
    /// Holds only the two SubscribeUpdates watches made in the constructor; only Dispose releases
    /// them.
    /// </summary>
    private readonly CompositeDisposable _subscribeUpdates = new();
    private readonly ICurveControlService _curveControlService;
    private readonly ICurveEditLookupMonitor _curveEditLookupMonitor;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ICurvePublisherViewModelCalculator _viewModelCalculator;

    /// <summary>
    /// Subscriptions built by SubscribeUpdates. It is null until the first subscribe and is
    /// replaced on each later one.
    /// </summary>
    private CompositeDisposable? _disposables;
    private bool _disposed;

    public PriceCurvePublisherViewModelController(ICurveControlService curveControlService,
                                                  ICurveEditLookupMonitor curveEditLookupMonitor,
                                                  ICurvePublisherViewModelCalculator viewModelCalculator,
                                                  ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _curveEditLookupMonitor = curveEditLookupMonitor;
        _viewModelCalculator = viewModelCalculator;
        _schedulerProvider = schedulerProvider;

        // CanExecute reads ViewModel.CanAssume, so the button is refreshed by the CanAssume watch
        // set up in SubscribeUpdates. The lambda only reads ViewModel when queried, after the
        // assignment has completed.
        ViewModel = new CurvePublisherViewModel(this)
        {
            AssumeCommand = new DelegateCommand(OnAssumeCommand, () => ViewModel.CanAssume)
        };

        // Setting SubscribeUpdates to true builds the row's live subscriptions.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
                 .Where(vm => vm.SubscribeUpdates)
                 .Subscribe(_ => SubscribeUpdates())
                 .AddTo(_subscribeUpdates);

        // Setting SubscribeUpdates to false releases them again.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
                 .Where(vm => !vm.SubscribeUpdates)
                 .Subscribe(_ => UnsubscribeUpdates())
                 .AddTo(_subscribeUpdates);
    }

    [ExcludeFromCodeCoverage]
    ~PriceCurvePublisherViewModelController()
    {
        Dispose(false);
    }

    public CurvePublisherViewModel ViewModel { get; set; }

    private void SubscribeUpdates()
    {
        // Disposing the previous set first means two true notifications in a row do not leave
        // duplicate handlers attached.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        // Permissions are recomputed on the dispatcher each time the current user changes.
        _curveControlService.CurrentUser
                            .ObserveOn(_schedulerProvider.Dispatcher)
                            .Subscribe(CalculateCanUpdateCurve)
                            .AddTo(_disposables);

        // Keeps the Assume button's enabled state in step with CanAssume.
        ViewModel.ObservePropertyChanged(vm => vm.CanAssume)
                 .Subscribe(vm => vm.AssumeCommand.RaiseCanExecuteChanged())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.IsExternallySourced)
                 .Subscribe(_ => OnIsExternallySourcedChanged())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.IsTradeable)
                 .Subscribe(_ => OnIsTradeableChanged())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.IsVisible)
                 .Subscribe(_ => OnIsVisibleChanged())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.IsPublishable)
                 .Subscribe(_ => OnIsPublishableChanged())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.ExternallySourcedInactivityTimeoutMinutes)
                 .Subscribe(_ => OnExternallySourcedTimeoutChanged())
                 .AddTo(_disposables);

        // HasChanged is the OR of all six change flags and is recomputed when any of them changes.
        // For example, if IsVisibleChanged alone is true, HasChanged is true; once it goes back to
        // false, HasChanged is false.
        ViewModel.ObservePropertiesChanged([
                                               vm => vm.PublisherChanged,
                                               vm => vm.IsPublishableChanged,
                                               vm => vm.IsTradeableChanged,
                                               vm => vm.IsVisibleChanged,
                                               vm => vm.IsExternallySourcedChanged,
                                               vm => vm.ExternallySourcedInactivityTimeoutChanged
                                           ])
                 .Subscribe(vm => vm.HasChanged = CalculateHasChanged(vm))
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.PublisherChanged)
                 .Subscribe(vm => vm.ShowInheritMargins = CalculateShowInheritMargins(vm))
                 .AddTo(_disposables);

        // Changes to InheritMargins are acted on only while the inherit-margins option is shown.
        ViewModel.ObservePropertyChanged(vm => vm.InheritMargins)
                 .Where(vm => vm.ShowInheritMargins)
                 .Subscribe(_ => OnInheritMarginsChanged())
                 .AddTo(_disposables);

        // Manual-edit monitoring is set up only when the row shows the externally-sourced option
        // and has a manual curve definition id.
        if (ViewModel.ShowIsExternallySourced)
        {
            if (ViewModel.PublicationDetails()
                         .ManualCurveDefinitionId.HasValue)
            {
                _curveEditLookupMonitor.ObserveCurveEdit(ViewModel.PublicationDetails().ManualCurveDefinitionId!.Value)
                                       .Subscribe(OnCurveEdit)
                                       .AddTo(_disposables);
            }
        }
    }

    private void UnsubscribeUpdates()
    {
        // Leaves _disposables pointing at the disposed set; the next SubscribeUpdates replaces it.
        _disposables?.Dispose();
    }

    /// <summary>
    /// CanUpdateCurve needs a publisher user who holds a permission for this row's curve group with
    /// CanUpdate true. If no group matches, it is false. CanAssume also needs a row that is not a
    /// child and is not already owned by the current user.
    /// </summary>
    private void CalculateCanUpdateCurve(User currentUser)
    {
        var curveGroup = currentUser.CurveGroupPermissions.FirstOrDefault(cg => cg.CurveGroup.Id == ViewModel.PublicationDetails()
                                                                                                            .CurveGroupId);

        ViewModel.CanUpdateCurve = currentUser.IsPublisher && curveGroup is { CanUpdate: true };
        ViewModel.CanAssume = !ViewModel.PublicationDetails().IsOwnedByCurrentUser &&
                              !ViewModel.IsChild &&
                              ViewModel.CanUpdateCurve;
    }

    /// <summary>
    /// Records whether the manual curve is being edited. For an owned row that shows the
    /// externally-sourced option, isInEdit true locks that toggle and false unlocks it; other rows
    /// keep their current editability.
    /// </summary>
    private void OnCurveEdit(bool isInEdit)
    {
        ViewModel.IsManualCurveEdit = isInEdit;

        if (ViewModel.PublicationDetails()
                     .IsOwnedByCurrentUser &&
            ViewModel.ShowIsExternallySourced)
        {
            ViewModel.CanEditIsExternallySourced = !isInEdit;
        }
    }

    /// <summary>
    /// Assumes the row for the current user snapshot and recomputes its inherit-margins visibility.
    /// A parent with a child list then assumes each child, hides the child's inherit-margins option
    /// and copies the parent's publishable, tradeable and visible flags onto it.
    /// </summary>
    private void OnAssumeCommand()
    {
        _viewModelCalculator.CalculateOnAssumePriceCurve(ViewModel, _curveControlService.CurrentUserSnapshot);

        ViewModel.ShowInheritMargins = CalculateShowInheritMargins(ViewModel);

        if (ViewModel.IsParent && ViewModel.PublicationDetails().Children is not null)
        {
            ViewModel.PublicationDetails()
                     .Children.ForEach(child =>
                                       {
                                           _viewModelCalculator.CalculateOnAssumePriceCurve(child,
                                                                                            _curveControlService.CurrentUserSnapshot);

                                           child.ShowInheritMargins = false;
                                           child.IsPublishable = ViewModel.IsPublishable;
                                           child.IsTradeable = ViewModel.IsTradeable;
                                           child.IsVisible = ViewModel.IsVisible;
                                       });
        }
    }

    /// <summary>
    /// Flags a change when the toggle differs from the stored setting. The timeout is editable only
    /// on an owned row that is externally sourced.
    /// </summary>
    private void OnIsExternallySourcedChanged()
    {
        ViewModel.IsExternallySourcedChanged =
            ViewModel.IsExternallySourced !=
            ViewModel.PublicationDetails().PriceCurveSetting.IsExternallySourced;

        ViewModel.CanEditExternallySourcedInactivityTimeout = ViewModel.IsExternallySourced &&
                                                              ViewModel.PublicationDetails()
                                                                       .IsOwnedByCurrentUser;
    }

    /// <summary>
    /// Turning inheritance off forces IsTradeable to false and locks it. Turning it back on unlocks
    /// IsTradeable without restoring its earlier value.
    /// </summary>
    private void OnInheritMarginsChanged()
    {
        if (!ViewModel.InheritMargins)
        {
            ViewModel.IsTradeable = false;
        }

        ViewModel.CanEditIsTradeable = ViewModel.InheritMargins;
    }

    private void OnIsTradeableChanged()
    {
        // The calculator receives the stored value to compare against. Only a parent whose
        // publisher has changed copies the new value to each child.
        _viewModelCalculator.CalculateOnIsTradeableChanged(ViewModel, ViewModel.PublicationDetails().PriceCurveSetting.IsTradeable);
        if (ViewModel.IsParent &&
            ViewModel.PublisherChanged &&
            ViewModel.PublicationDetails().Children is not null)
        {
            ViewModel.PublicationDetails()
                     .Children
                     .ForEach(child => child.IsTradeable = ViewModel.IsTradeable);
        }
    }

    private void OnIsPublishableChanged()
    {
        // Same pattern as the tradeable case: the calculator compares against the stored value,
        // and a parent whose publisher changed pushes the value to its children.
        _viewModelCalculator.CalculateOnIsPublishableChanged(ViewModel, ViewModel.PublicationDetails().PriceCurveSetting.IsPublishable);
        if (ViewModel.IsParent &&
            ViewModel.PublisherChanged &&
            ViewModel.PublicationDetails().Children is not null)
        {
            ViewModel.PublicationDetails()
                     .Children
                     .ForEach(child => child.IsPublishable = ViewModel.IsPublishable);
        }
    }

    private void OnIsVisibleChanged()
    {
        // Same pattern for visibility: compare against the stored value, then cascade from a
        // parent whose publisher changed.
        _viewModelCalculator.CalculateOnIsVisibleChanged(ViewModel, ViewModel.PublicationDetails().PriceCurveSetting.IsVisible);
        if (ViewModel.IsParent &&
            ViewModel.PublisherChanged &&
            ViewModel.PublicationDetails().Children is not null)
        {
            ViewModel.PublicationDetails()
                     .Children
                     .ForEach(child => child.IsVisible = ViewModel.IsVisible);
        }
    }

    /// <summary>
    /// For example, stored 30 and edited 45 gives true; editing back to 30 gives false.
    /// </summary>
    private void OnExternallySourcedTimeoutChanged()
    {
        ViewModel.ExternallySourcedInactivityTimeoutChanged =
            ViewModel.ExternallySourcedInactivityTimeoutMinutes !=
            ViewModel.PublicationDetails().PriceCurveSetting.ExternallySourcedInactivityTimeoutMinutes;
    }

    /// <summary>
    /// The option is shown only for an owned, non-child row whose publisher has changed.
    /// </summary>
    private static bool CalculateShowInheritMargins(CurvePublisherViewModel viewModel)
    {
        return viewModel.PublicationDetails().IsOwnedByCurrentUser &&
               viewModel.PublisherChanged &&
               !viewModel.IsChild;
    }

    private static bool CalculateHasChanged(CurvePublisherViewModel viewModel)
    {
        return viewModel.PublisherChanged ||
               viewModel.IsTradeableChanged ||
               viewModel.IsPublishableChanged ||
               viewModel.IsVisibleChanged ||
               viewModel.IsExternallySourcedChanged ||
               viewModel.ExternallySourcedInactivityTimeoutChanged;
    }

    /// <summary>
    /// Suppresses finalization, then releases the subscriptions through the shared path.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// A second call returns immediately because of _disposed. Subscriptions are released only when
    /// called from Dispose; the finalizer path passes false and releases nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _subscribeUpdates.Dispose();
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
