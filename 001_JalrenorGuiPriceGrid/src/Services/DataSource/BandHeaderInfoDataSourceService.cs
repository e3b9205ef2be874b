/*
 * Gives typed views over one shared band header data source, split into live price bands, manual
 * price bands, or every price band header. Each query reads the data source's current items when
 * it is called. Disposing the service also disposes that data source, so the service owns it.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource
{
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
    internal sealed class BandHeaderInfoDataSourceService : IBandHeaderInfoDataSourceService
    {
        public IBandHeaderInfoDataSource DataSource { get; }

        public BandHeaderInfoDataSourceService(IBandHeaderInfoDataSource dataSource)
        {
            DataSource = dataSource;
        }

        public IEnumerable<LivePriceHeaderBandInfo> LivePriceHeaderBandInfos()
        {
            // A null item list gives an empty sequence, not null. Otherwise OfType filters by
            // runtime type, dropping items of other types and null entries.
            return DataSource.Items() == null ? Array.Empty<LivePriceHeaderBandInfo>() :
                DataSource.Items().OfType<LivePriceHeaderBandInfo>();
        }

        public IEnumerable<ManualPriceHeaderBandInfo> ManualPriceHeaderBandInfos()
        {
            return DataSource.Items() == null ? Array.Empty<ManualPriceHeaderBandInfo>() :
                DataSource.Items().OfType<ManualPriceHeaderBandInfo>();
        }

        public IEnumerable<IPriceBandHeaderInfo> PriceBandHeadersInfos()
        {
            return DataSource.Items() == null ? Array.Empty<IPriceBandHeaderInfo>() :
                DataSource.Items().OfType<IPriceBandHeaderInfo>();
        }

        #region IDisposable

        private bool _disposed;
        /// <summary>
        /// Suppressing finalization first means the finalizer can no longer run once an explicit
        /// Dispose has started.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Reviewed.")]
        [ExcludeFromCodeCoverage]
        ~BandHeaderInfoDataSourceService()
        {
            Dispose(false);
        }

        /// <summary>
        /// The _disposed guard turns repeated calls into no-ops. The finalizer passes false, so the
        /// data source, which is another managed object, is only disposed on the explicit path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // free managed objects
                DataSource.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
