/*
 * Holds the bindable state for a change-on-close band. It reports a fixed band type and keeps its
 * details and a price-curve stream, which are set and read through method pairs rather than
 * properties. Column info, curve group, visible index and a visibility flag are exposed as
 * bindable properties.
 */
using System;
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public sealed class ChangeOnCloseBandInfo : BindableBase, IBandInfo
    {
        private BandInfoDetails _details;
        private CurveGroup _curveGroup;
        private ColumnInfo _changeOnCloseColumnInfo;
        private IObservable<PriceCurve> _priceCurve;
        private int _visibleIndex;
        private bool _showChangeOnClose;

        public BandType BandType => BandType.ChangeOnClose;
        public void SetDetails(BandInfoDetails value) => _details = value;
        public BandInfoDetails Details() => _details;
        /// <summary>
        /// The stream is only stored, and nothing here subscribes to it, so the caller owns any
        /// subscription.
        /// </summary>
        public void SetPriceCurve(IObservable<PriceCurve> value) => _priceCurve = value;
        public IObservable<PriceCurve> PriceCurve()
            => _priceCurve;

        public ColumnInfo ChangeOnCloseColumnInfo
        {
            get => _changeOnCloseColumnInfo;
            // Every setter in this class raises PropertyChanged even when the new value equals the
            // old one, unlike the guarded setters in the other band types.
            set
            {
                _changeOnCloseColumnInfo = value;
                RaisePropertyChanged();
            }
        }
        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged();
            }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                _visibleIndex = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowChangeOnClose
        {
            get => _showChangeOnClose;
            set
            {
                _showChangeOnClose = value;
                RaisePropertyChanged();
            }
        }
    }
}
