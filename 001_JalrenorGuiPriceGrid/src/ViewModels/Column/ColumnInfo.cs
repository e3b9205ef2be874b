/*
 * Describes one grid column. Its type is fixed at construction, and it carries display properties
 * such as header, binding path and widths, summary values for average and spread prices, and a set
 * of commands assigned from outside. Its linked curve is read through the attached
 * BandInfoDetails, so it stays null until SetDetails supplies one. An optional controller passed
 * in is disposed with the column, once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Markets.Common.Common;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class ColumnInfo : BindableBase, IDisposable
    {
        private string _header;
        private string _bindingPath;
        private double _width;
        private double _adjustedWidth;
        private BandInfoDetails _details;
        private decimal? _averagePrice;
        private decimal? _spreadPrice;
        private bool _canSelectSpreads;
        private bool _isReadonly;
        private bool _showSummary;
        private readonly IDisposable _controller;
        private bool _disposed;

        /// <summary>
        /// The controller defaults to null, in which case Dispose only sets the disposed flag.
        /// </summary>
        public ColumnInfo(ColumnType columnType, IDisposable controller = null)
        {
            ColumnType = columnType;
            _controller = controller;
        }

        /// <summary>
        /// Only reached if Dispose was not called. Passing false leaves the controller untouched,
        /// since it may already have been finalized.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~ColumnInfo()
        {
            Dispose(false);
        }

        public void SetDetails(BandInfoDetails value) => _details = value;

        public BandInfoDetails Details() => _details;

        /// <summary>
        /// The command properties are plain auto-properties without change notification, so a
        /// binding sees only the value present when it reads them.
        /// </summary>
        public DelegateCommand SetColumnAveragesCommand { get; set; }

        public DelegateCommand SetColumnSpreadsCommand { get; set; }

        public DelegateCommand ClearColumnAveragesCommand { get; set; }

        public DelegateCommand ClearColumnSpreadsCommand { get; set; }

        public DelegateCommand SetMarginParentCommand { get; set; }

        public DelegateCommand SetMarginChildrenCommand { get; set; }

        public DelegateCommand SetMarginChildrenBelowParentCommand { get; set; }

        public DelegateCommand ClearMarginDependenciesCommand { get; set; }

        public ColumnType ColumnType { get; }

        /// <summary>
        /// Returns null when no details are attached, rather than throwing.
        /// </summary>
        public LinkedCurve LinkedCurve => Details()?.LinkedCurve;
        /// <summary>
        /// CurveGroup and PriceCellIndex also raise no notification, unlike the display properties
        /// below.
        /// </summary>
        public CurveGroup CurveGroup { get; set; }

        public int PriceCellIndex { get; set; }

        public string BindingPath
        {
            get => _bindingPath;
            set
            {
                _bindingPath = value;
                RaisePropertyChanged();
            }
        }

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Width and AdjustedWidth are independent values, and nothing here derives one from the
        /// other.
        /// </summary>
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged();
            }
        }

        public double AdjustedWidth
        {
            get => _adjustedWidth;
            set
            {
                _adjustedWidth = value; 
                RaisePropertyChanged();
            }
        }

        public decimal? AveragePrice
        {
            get => _averagePrice;
            set
            {
                // Uses nullable equality, so setting null over null, or 1.5 over 1.5, returns
                // early and raises nothing. Only a real change notifies bindings.
                if (_averagePrice.Equals(value)) return;
                _averagePrice = value;
                RaisePropertyChanged();
            }
        }

        public decimal? SpreadPrice
        {
            get => _spreadPrice;
            set
            {
                if (_spreadPrice.Equals(value)) return;
                _spreadPrice = value;
                RaisePropertyChanged();
            }
        }

        public bool CanSelectSpreads
        {
            get => _canSelectSpreads;
            set
            {
                _canSelectSpreads = value;
                RaisePropertyChanged();
            }
        }
        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                _isReadonly = value;
                RaisePropertyChanged();
            }
        }
        public bool ShowSummary
        {
            get => _showSummary;
            set
            {
                _showSummary = value;
                RaisePropertyChanged();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls stop here, so the controller is disposed at most once.
            if (_disposed) return;

            if (disposing)
            {
                _controller?.Dispose();
            }

            _disposed = true;
        }
    }
}
