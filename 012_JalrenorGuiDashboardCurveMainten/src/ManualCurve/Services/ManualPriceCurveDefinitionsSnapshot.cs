/*
 * Keeps the latest manual curve definitions from the provider in a field so callers can read them
 * synchronously. The subscription runs until Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    internal sealed class ManualPriceCurveDefinitionsSnapshot : IManualPriceCurveDefinitionsSnapshot
    {
        private IEnumerable<PriceCurveDefinition> _priceCurveDefinitions;
        private readonly System.IDisposable _disposable;
        private bool _disposed;

        public ManualPriceCurveDefinitionsSnapshot(IManualPriceCurveDefinitionProvider provider, ISchedulerProvider schedulerProvider)
        {
            // The field stays null until the provider's first sampled value arrives on the task
            // pool.
            _disposable = provider.PriceCurveDefinitions(schedulerProvider.TaskPool)
                .Subscribe(values => { _priceCurveDefinitions = values; });
        }

        [ExcludeFromCodeCoverage]
        ~ManualPriceCurveDefinitionsSnapshot()
        {
            Dispose(false);
        }

        /// <summary>
        /// The value can be null before the first emission.
        /// </summary>
        public IEnumerable<PriceCurveDefinition> PriceCurveDefinitions => _priceCurveDefinitions;

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// A finalizer call passes false and leaves the subscription alone. The flag makes repeated
        /// calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}
