/*
 * Only the scheduler and the price curve settings are required. FX curve settings and publisher
 * tenor premiums default to null, so a call may update price curve settings alone. The returned
 * Unit observable signals completion.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IPriceCurveSettingsUpdateService {
    IObservable<Unit> UpdateSettings(
        IScheduler scheduler,
        IList<PriceCurveSetting> priceCurveSettings,
        IList<FxCurveSetting> fxCurveSettings = null,
        IList<PublisherTenorPremium> publisherTenorPremiums = null
    );
}
