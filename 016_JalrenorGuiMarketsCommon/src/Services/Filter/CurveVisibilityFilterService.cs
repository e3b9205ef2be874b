/*
 * Produces one shared stream of visibility flags for the market filter items, recomputed each time
 * a non-null list of price curve settings arrives. The first call to VisibilityFilter builds and
 * connects the published pipeline. Every later call returns that same stream and ignores the
 * arguments it is given. Dispose ends the pipeline's subscription to the settings source.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    sealed class CurveVisibilityFilterService : ICurveVisibilityFilterService, IDisposable
    {
        #region Private Fields
        private IConnectableObservable<IList<MarketsFilterItemArgs>> _connectable;
        /// <summary>
        /// Ensures the pipeline is built and connected only once per instance.
        /// </summary>
        private bool _connected = false;
        private IDisposable _disposable;
        private bool _disposed = false;
        #endregion

        #region Public Methods
        public IObservable<IList<MarketsFilterItemArgs>> VisibilityFilter(ICurveGroupRegionsDataSource dataSource,
            IObservable<IList<PriceCurveSetting>> priceCurveSettings)
        {
            if (!_connected)
            {
                _connectable = priceCurveSettings
                    .Where(settings => settings is not null)
                    .Select(settings => MarketsFilterWithVisibility(dataSource, settings))
                    .Publish();
                // Connecting here subscribes to the settings straight away. Publish does not
                // replay, so a subscriber that attaches later misses any values already emitted.
                _disposable = _connectable.Connect();
                _connected = true;
            }

            // Exposes the stream without letting callers call Connect again.
            return _connectable.AsObservable();
        }

        /// <summary>
        /// Create the collection of curve filters, with their visibility status.
        /// </summary>
        private static IList<MarketsFilterItemArgs> MarketsFilterWithVisibility(ICurveGroupRegionsDataSource dataSource, IList<PriceCurveSetting> settings)
        {
            // If the data source returns null, each settings update produces an empty list.
            var filters = dataSource.GetMarketsFilterItems()?.ToList();
            if (filters is null)
            {
                return new List<MarketsFilterItemArgs>();
            }

            var result = new List<MarketsFilterItemArgs>(filters.Count);

            foreach (var curveFilter in filters)
            {
                var definition = curveFilter.Definition();
                // Manual items are matched by PriceCurveId and all other items by LinkedCurve.Id.
                int? linkedCurveId = curveFilter.IsManual ?
                    definition.PriceCurveId : definition.LinkedCurve.Id;

                // Example: a setting matches the id with IsVisible true, but the item is not
                // selected. The item then produces isVisibleSetting true and visible false.
                var isVisibleSetting = settings.Any(s => s.PriceCurveDefinitionId == linkedCurveId && s.IsVisible);

                var visible = isVisibleSetting &&
                              curveFilter.IsSelected;

                result.Add(new MarketsFilterItemArgs(definition.LinkedCurve, isVisibleSetting, visible));
            }

            return result;
        }
        #endregion

        #region IDisposable methods

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~CurveVisibilityFilterService()
        {
            Dispose(false);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless. The finalizer path does not touch
        /// _disposable.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _disposable?.Dispose();
            }
            _disposed = true;
        }

        #endregion
    }
}
