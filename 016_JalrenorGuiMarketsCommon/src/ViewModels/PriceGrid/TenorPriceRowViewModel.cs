/*
 * One row of the price grid for a single tenor. It holds the tenor's view model, its type and
 * numeric value, an optional parent tenor identifier, and the row's price cells. Disposing the row
 * disposes every cell that is in PriceCells at that moment.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using Common;
    using DataContracts;
    using Jalrenor.Gui.Common.Extensions;
    using Jalrenor.Gui.Common.PriceGrid;
    using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
    using Model;
    using Prism.Mvvm;

    public sealed class TenorPriceRowViewModel : BindableBase, IDataSourceItem, IDisposable
    {
        private ObservableCollection<PriceCellViewModel> _priceCells;
        private bool _disposed;

        /// <summary>
        /// A null parent leaves ParentTenor null; otherwise ParentTenor holds the parent envelope's
        /// identifier text, copied once.
        /// </summary>
        public TenorPriceRowViewModel(TenorEnvelope tenorEnvelope, TenorEnvelope parent) : this(tenorEnvelope)
        {
            ParentTenor = parent?.TenorIdentifier;
        }

        public TenorPriceRowViewModel(TenorEnvelope tenorEnvelope)
        {
            Tenor = new TenorViewModel(tenorEnvelope.TenorIdentifier, tenorEnvelope.TenorType);
            RowTenor = tenorEnvelope.Tenor;
            RowTenorType = tenorEnvelope.TenorType;
            TenorValue = tenorEnvelope.TenorValue;
            // Rows start with an empty cell collection, which callers fill afterwards.
            PriceCells = new ObservableCollection<PriceCellViewModel>();
        }

        [ExcludeFromCodeCoverage]
        ~TenorPriceRowViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the row tenor.
        /// </summary>
        /// <value>
        /// The row tenor, which be one of: <see cref="MonthlyTenor"/>, <see cref="QuarterlyTenor"/>
        /// or <see cref="AnnualTenor"/>.
        /// </value>
        public ITenor RowTenor { get; }

        public RowTenorType RowTenorType { get; }

        public TenorViewModel Tenor { get; }

        public string ParentTenor { get; }

        public int TenorValue { get; }

        public ObservableCollection<PriceCellViewModel> PriceCells
        {
            get => _priceCells;
            // Replacing the collection raises PropertyChanged. Adding cells to it does not, since
            // that goes through the collection's own change events.
            set
            {
                _priceCells = value;
                RaisePropertyChanged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Only the cells in the collection at disposal time are disposed; cells removed
            // earlier, or the cells of a replaced collection, are not disposed here.
            if (disposing && PriceCells != null)
            {
                foreach (var priceCell in PriceCells)
                {
                    priceCell.Dispose();
                }
            }

            _disposed = true;
        }
    }
}
