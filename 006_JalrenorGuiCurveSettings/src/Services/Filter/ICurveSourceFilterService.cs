/*
 * Takes a curve source and filter text through Set, and exposes filter arguments as an observable.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Filter;

public interface ICurveSourceFilterService : IDisposable
{
    void Set(CurveSource source, string filterText);
    IObservable<CurveSourceFilterArgs> Filter { get; }
}
