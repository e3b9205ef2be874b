/*
 * Emits the current UTC time once a second, with a separate timer for each subscriber.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Common;

[ExcludeFromCodeCoverage]
public class TimestampService : ITimestampService
{
    public IObservable<DateTime> Timestamp => Observable.Interval(TimeSpan.FromSeconds(1))
        .Select(_ => DateTime.UtcNow);
}
