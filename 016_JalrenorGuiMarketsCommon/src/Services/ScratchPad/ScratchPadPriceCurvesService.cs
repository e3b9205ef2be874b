/*
 * Acts as a shared channel between the scratch pad parts: callers push loading state, price curves
 * and binding notifications, and subscribers get them through the read-only observables. Loading
 * state and price curves use BehaviorSubjects, so a new subscriber gets the latest value at once.
 * Clear and restore use plain Subjects, so they reach only the subscribers present when the
 * notification is sent.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Markets.Common.Services.ScratchPad
{
    public class ScratchPadPriceCurvesService : IScratchPadPriceCurvesService
    {
        private readonly BehaviorSubject<bool> _isLoading = new BehaviorSubject<bool>(false);
        /// <summary>
        /// Starts as null, so subscribers must handle a null dictionary until the first update.
        /// </summary>
        private readonly BehaviorSubject<Dictionary<LinkedCurve, List<TenorPriceCell>>> _priceCurves = new BehaviorSubject<Dictionary<LinkedCurve, List<TenorPriceCell>>>(null);
        /// <summary>
        /// These carry no data; only the fact that the event happened matters.
        /// </summary>
        private readonly Subject<Unit> _clearBindings = new Subject<Unit>();
        private readonly Subject<Unit> _restoreBindings = new Subject<Unit>();

        public void UpdateIsLoading(bool isLoading)
        {
            _isLoading.OnNext(isLoading);
        }

        public void UpdatePriceCurves(Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurves)
        {
            _priceCurves.OnNext(priceCurves);
        }

        public void NotifyClearBindings()
        {
            _clearBindings.OnNext(Unit.Default);
        }

        public void NotifyRestoreBindings()
        {
            _restoreBindings.OnNext(Unit.Default);
        }

        #region Observables
        public IObservable<bool> IsLoading => _isLoading.AsObservable();
        public IObservable<Dictionary<LinkedCurve, List<TenorPriceCell>>> PriceCurves => _priceCurves.AsObservable();
        public IObservable<Unit> ClearBindings => _clearBindings.AsObservable();
        public IObservable<Unit> RestoreBindings => _restoreBindings.AsObservable();
        #endregion
    }
}
