/*
 * Holds the most recently copied scratch pad prices, tenors and headers in memory, stored as
 * given. It also publishes whether any of them has content. HasPrices is backed by a
 * BehaviorSubject, so a new subscriber gets the current flag straight away, which is false before
 * the first copy. Each copy replaces all three values together.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Markets.Common.Services.ScratchPad
{
    public class ScratchPadClipboard : IScratchPadClipboard
    {
        private readonly BehaviorSubject<bool> _hasPrices = new BehaviorSubject<bool>(false);

        private IList<List<TenorPriceCell>> _priceCurves;
        private IList<ITenor> _tenors;
        private IList<string> _headers;

        public void CopyToClipboard(IList<List<TenorPriceCell>> priceCurves, IList<ITenor> tenors, IList<string> headers)
        {
            _priceCurves = priceCurves;
            _tenors = tenors;
            _headers = headers;

            // True if any of the three is non-null and non-empty. For example, headers alone are
            // enough, and three nulls give false.
            var hasPrices = PriceCurvesAny || TenorsAny || HeadersAny;

            _hasPrices.OnNext(hasPrices);
        }

        public IList<List<TenorPriceCell>> GetClipboardPrices()
        {
            return _priceCurves;
        }

        public IList<ITenor> GetClipboardTenors()
        {
            return _tenors;
        }

        public IList<string> GetClipboardHeaders()
        {
            return _headers;
        }

        #region Observables
        public IObservable<bool> HasPrices => _hasPrices.AsObservable();
        #endregion

        #region private methods

        private bool PriceCurvesAny => _priceCurves != null && _priceCurves.Any();
        private bool TenorsAny => _tenors != null && _tenors.Any();
        private bool HeadersAny => _headers != null && _headers.Any();

        #endregion
    }
}
