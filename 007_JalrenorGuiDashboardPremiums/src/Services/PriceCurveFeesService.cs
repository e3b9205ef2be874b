/*
 * Watches the five fees of the view model passed to RefreshFees, replacing any earlier
 * subscription, and compares each with the loaded model. HasChanged is a plain Subject with no
 * replay, so a subscriber that arrives after the refresh sees nothing until the next edit. The
 * toolbar seeds it with false for that reason.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Compares the five edited fees with the loaded ones, sets each *Changed flag and reports whether
/// any fee has changed, once at refresh and after every fee edit.
/// </summary>
internal sealed class PriceCurveFeesService : IPriceCurveFeesService
{
    private readonly Subject<bool> _hasChanged = new();
    private readonly SerialDisposable _subscription = new();

    public IObservable<bool> HasChanged => _hasChanged.AsObservable();

    public void RefreshFees(PriceCurveFeesViewModel viewModel)
    {
        _subscription.Disposable = viewModel
            .ObservePropertiesChanged(
                vm => vm.InternalPlatformFee,
                vm => vm.ExternalPlatformFee,
                vm => vm.InternalServiceFee,
                vm => vm.BrokerageFee,
                vm => vm.ClearingFee)
            .Subscribe(CalculateChanges);
        // Run once immediately so the flags and HasChanged are right before any edit.
        CalculateChanges(viewModel);
    }

    private void CalculateChanges(PriceCurveFeesViewModel viewModel)
    {
        // The view model must have a loaded model; the null-forgiving operator assumes it.
        var model = viewModel.Model()!;
        viewModel.InternalPlatformFeeChanged = !viewModel.InternalPlatformFee.Equals(model.InternalPlatformFee);
        viewModel.ExternalPlatformFeeChanged = !viewModel.ExternalPlatformFee.Equals(model.ExternalPlatformFee);
        viewModel.InternalServiceFeeChanged = !viewModel.InternalServiceFee.Equals(model.InternalServiceFee);
        viewModel.BrokerageFeeChanged = !viewModel.BrokerageFee.Equals(model.BrokerageFee);
        viewModel.ClearingFeeChanged = !viewModel.ClearingFee.Equals(model.ClearingFee);

        // Emits after every fee edit, even when the answer is unchanged. Example: a BrokerageFee
        // edited away from the loaded value and back emits true, then false.
        _hasChanged.OnNext(viewModel.InternalPlatformFeeChanged || viewModel.ExternalPlatformFeeChanged ||
                           viewModel.InternalServiceFeeChanged || viewModel.BrokerageFeeChanged ||
                           viewModel.ClearingFeeChanged);
    }

    public void Dispose()
    {
        _subscription.Dispose();
        _hasChanged.Dispose();
    }
}
