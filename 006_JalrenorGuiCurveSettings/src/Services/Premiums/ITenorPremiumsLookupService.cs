/*
 * Contract for a disposable service that streams tenor premiums as concurrent, two-level
 * integer-keyed maps.
 */
using System.Collections.Concurrent;

using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.CurveSettings.Services.Premiums;

public interface ITenorPremiumsLookupService : IDisposable
{
    IObservable<ConcurrentDictionary<int, Dictionary<int, PublisherTenorPremium>>> CurvePremiums { get; }
}
