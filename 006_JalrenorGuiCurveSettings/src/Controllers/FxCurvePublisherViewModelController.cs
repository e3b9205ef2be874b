/*
 * Builds a CurvePublisherViewModel and keeps its permission flags and change flags in step with
 * the current user and the view model's own edits. Turning the view model's SubscribeUpdates flag
 * on creates a fresh group of subscriptions, and turning it off disposes that group. While the
 * group is active, each current-user emission recomputes CanUpdateCurve and CanAssume on the
 * dispatcher. Tradeable and publishable toggles are passed to the calculator, and any of the three
 * change flags recomputes HasChanged.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Services.Calculators;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.CurveSettings.Controllers
{
    internal sealed class FxCurvePublisherViewModelController : IFxCurvePublisherViewModelController, IDisposable
    {
        private readonly ICurveControlService _curveControlService;
        private readonly ICurvePublisherViewModelCalculator _viewModelCalculator;
        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Holds the subscriptions made by SubscribeUpdates. It is null until the first subscribe
        /// and gets a new instance on each subscribe.
        /// </summary>
        private CompositeDisposable? _disposables;

        /// <summary>
        /// Owns the two constructor watchers on SubscribeUpdates, so on/off toggling keeps working
        /// across any number of subscribe cycles until Dispose.
        /// </summary>
        private readonly CompositeDisposable _subscribeUpdates = new();

        public FxCurvePublisherViewModelController(
            ICurveControlService curveControlService,
            ICurvePublisherViewModelCalculator viewModelCalculator,
            ISchedulerProvider schedulerProvider)
        {
            _curveControlService = curveControlService;
            _viewModelCalculator = viewModelCalculator;
            _schedulerProvider = schedulerProvider;

            // The command's can-execute reads CanAssume, so bound controls only refresh while the
            // RaiseCanExecuteChanged subscription from SubscribeUpdates is active.
            ViewModel = new CurvePublisherViewModel(this)
            {
                AssumeCommand = new DelegateCommand(
                    OnAssumeCommand,
                    () => ViewModel.CanAssume)
            };

            ViewModel
                .ObservePropertyChanged(vm => vm.SubscribeUpdates)
                .Where(vm => vm.SubscribeUpdates)
                .Subscribe(_ => SubscribeUpdates())
                .AddTo(_subscribeUpdates);

            ViewModel
                .ObservePropertyChanged(vm => vm.SubscribeUpdates)
                .Where(vm => !vm.SubscribeUpdates)
                .Subscribe(_ => UnsubscribeUpdates())
                .AddTo(_subscribeUpdates);
        }

        public CurvePublisherViewModel ViewModel { get; set; }

        private void SubscribeUpdates()
        {
            // Disposing the previous group first means that a second "on" signal replaces the
            // handlers instead of adding duplicates.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            _curveControlService
                .CurrentUser
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(CalculateCanUpdateCurve)
                .AddTo(_disposables);

            ViewModel
                .ObservePropertyChanged(vm => vm.CanAssume)
                .Subscribe(vm => vm.AssumeCommand.RaiseCanExecuteChanged())
                .AddTo(_disposables);

            ViewModel
                .ObservePropertyChanged(vm => vm.IsTradeable)
                .Subscribe(_ => OnIsTradeableChanged())
                .AddTo(_disposables);

            ViewModel
                .ObservePropertyChanged(vm => vm.IsPublishable)
                .Subscribe(_ => OnIsPublishableChanged())
                .AddTo(_disposables);

            ViewModel
                .ObservePropertiesChanged(
                    vm => vm.PublisherChanged,
                    vm => vm.IsPublishableChanged,
                    vm => vm.IsTradeableChanged)
                .Subscribe(vm => vm.HasChanged = CalculateHasChanged(vm))
                .AddTo(_disposables);
        }

        private void UnsubscribeUpdates()
        {
            // The disposed group stays in the field, and the next SubscribeUpdates disposes it
            // again before replacing it.
            _disposables?.Dispose();
        }

        private void OnAssumeCommand() =>
            _viewModelCalculator.CalculateOnAssumeFxCurve(ViewModel, _curveControlService.CurrentUserSnapshot);

        private void OnIsTradeableChanged() =>
            _viewModelCalculator.CalculateOnIsTradeableChanged(ViewModel, ViewModel.PublicationDetails().FxCurveSetting.IsTradeable);

        private void OnIsPublishableChanged() =>
            _viewModelCalculator.CalculateOnIsPublishableChanged(ViewModel, ViewModel.PublicationDetails().FxCurveSetting.IsPublishable);

        private static bool CalculateHasChanged(CurvePublisherViewModel viewModel) =>
            viewModel.PublisherChanged || viewModel.IsTradeableChanged || viewModel.IsPublishableChanged;

        private void CalculateCanUpdateCurve(User currentUser)
        {
            // Without a curve setting there is no definition id to match, so CanUpdateCurve and
            // CanAssume keep their previous values.
            if (ViewModel.PublicationDetails().FxCurveSetting == null)
                return;

            // If a permission has the same FxCurveDefinitionId and CanUpdate set to true,
            // CanUpdateCurve becomes true. CanAssume then follows only when the publication is not
            // owned by the current user, so an owned publication leaves it false.
            ViewModel.CanUpdateCurve = currentUser.FxCurvePermissions.Any(p =>
                p.FxCurveDefinitionId == ViewModel.PublicationDetails().FxCurveSetting.FxCurveDefinitionId &&
                p.CanUpdate);

            ViewModel.CanAssume = ! ViewModel.PublicationDetails().IsOwnedByCurrentUser && ViewModel.CanUpdateCurve;
        }

        #region IDisposable Support

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(disposing: true);
        }

        private bool _disposed;

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~FxCurvePublisherViewModelController() => Dispose(disposing: false);

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so each group is disposed at most once through
            // this path.
            if (_disposed)
                return;

            // The finalizer passes false and touches neither group. Only an explicit Dispose
            // releases the subscriptions.
            if (disposing)
            {
                _subscribeUpdates.Dispose();
                _disposables?.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
