/*
 * Holds the latest set of live price stream services as a dictionary keyed by each stream's linked
 * curve. Each call to Update replaces the whole dictionary for all subscribers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using static System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice
{
    class LivePriceStreamLookupService : ILivePriceStreamLookupService
    {
        public IObservable<Dictionary<LinkedCurve, ILivePriceStreamService>> LivePriceStreams
            => _livePriceStreams.AsObservable();

        public void Update(IList<ILivePriceStreamService> livePriceStreams)
        {
            // ToDictionary throws if two streams report the same linked curve.
            var allLivePriceStreams = livePriceStreams
                .ToDictionary(s => s.GetDetails().LinkedCurve, s => s);

            _livePriceStreams.OnNext(allLivePriceStreams);
        }

        /// <summary>
        /// It starts with null, so a subscriber that arrives before the first Update receives null.
        /// </summary>
        private readonly BehaviorSubject<Dictionary<LinkedCurve, ILivePriceStreamService>> _livePriceStreams = new(null);
    }
}
