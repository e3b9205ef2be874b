/*
 * Keeps one manual price stream for each linked curve in the current set. RefreshManualStreams
 * first disposes and removes the streams whose linked curve has left the set. It then creates,
 * configures and initializes streams for curves that have none yet. Dispose disposes every stream
 * it holds.
 */
namespace Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Jalrenor.Gui.Common.PriceGrid.Model;
    using Jalrenor.Gui.Common.Services;
    using Microsoft.Extensions.DependencyInjection;

    internal sealed class ManualPriceStreamSubscriptionService : IManualPriceStreamSubscriptionService
    {
        /// <summary>
        /// Owned here. Each stream in it is disposed when removed or when this service is disposed.
        /// </summary>
        private readonly List<IManualPriceStreamService> _manualStreams = new List<IManualPriceStreamService>();
        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~ManualPriceStreamSubscriptionService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Set by injection. It must be present before RefreshManualStreams needs to create a
        /// stream.
        /// </summary>
        [Inject]
        public IServiceFactory<IManualPriceStreamService> ServiceFactory { get; set; }

        /// <summary>
        /// Returns the internal list itself, not a copy. Example: with streams for A and B,
        /// refreshing with B and C disposes A, creates C and leaves the list as B, C.
        /// </summary>
        public List<IManualPriceStreamService> RefreshManualStreams(IList<PriceCurveDetails> priceCurves)
        {
            RemoveOldPriceStreams(priceCurves);

            var newStreams = GetNewStreamProviders(priceCurves);

            newStreams.ForEach(p => p.Initialize());

            _manualStreams.AddRange(newStreams);

            return _manualStreams;
        }

        private void RemoveOldPriceStreams(IList<PriceCurveDetails> priceCurves)
        {
            if (_manualStreams.Count <= 0)
            {
                return;
            }

            // Curves are matched by LinkedCurve using the != operator, both here and when finding
            // new curves.
            var toRemove = _manualStreams.Where(p => priceCurves.All(c => c.LinkedCurve != p.GetDetails().LinkedCurve)).ToList();

            foreach (var p in toRemove)
            {
                p.Dispose();
                _manualStreams.Remove(p);
            }
        }

        private void RemoveAllPriceStreams()
        {
            foreach (var stream in _manualStreams)
            {
                stream.Dispose();
            }
            _manualStreams.Clear();
        }

        private List<IManualPriceStreamService> GetNewStreamProviders(IEnumerable<PriceCurveDetails> priceCurves)
        {
            var toAdd = priceCurves.Where(c => _manualStreams.All(p => p.GetDetails().LinkedCurve != c.LinkedCurve)).ToList();

            // An empty set of curves gives an empty list here. Removal has then already disposed
            // every stream.
            if (toAdd.Count <= 0)
            {
                return new List<IManualPriceStreamService>();
            }

            return toAdd.Select(GetPriceStreamService).ToList();
        }

        /// <summary>
        /// SetDetails runs before the stream is returned, because Initialize throws without
        /// details.
        /// </summary>
        private IManualPriceStreamService GetPriceStreamService(PriceCurveDetails curveDetails)
        {
            var service = ServiceFactory.Create();
            service.SetDetails(curveDetails);
            return service;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// The finalizer passes false and so does not dispose the streams.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                RemoveAllPriceStreams();
            }

            _disposed = true;
        }
    }
}
