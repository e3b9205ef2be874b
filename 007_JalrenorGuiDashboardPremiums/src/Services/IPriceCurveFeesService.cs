/*
 * Tracks a fees view model and reports through an observable whether its values have changed.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPriceCurveFeesService : IDisposable
{
    IObservable<bool> HasChanged { get; }

    void RefreshFees(PriceCurveFeesViewModel viewModel);
}
