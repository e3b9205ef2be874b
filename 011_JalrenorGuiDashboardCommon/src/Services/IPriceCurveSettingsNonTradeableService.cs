/*
 * Sets every price curve setting non-tradeable, with Unit signalling completion. No scheduler is
 * passed, unlike the update services. CurveSettingsLoaded streams a bool.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Common.Services {
    public interface IPriceCurveSettingsNonTradeableService : IDisposable {
        IObservable<Unit> SetAllPriceCurveSettingsNonTradeable();

        IObservable<bool> CurveSettingsLoaded { get; }
    }
}
