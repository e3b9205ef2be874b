/*
 * Provides an observable of publication-changed arguments for a curve id and a user id.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

public interface IPublicationChangedObserver
{
    IObservable<PublicationChangedArgs> PublicationChanged(int curveId, int userId);
}
