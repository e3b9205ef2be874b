/*
 * Tracks which properties of a PriceCurveViewModel differ from a saved PriceCurveDefinition while
 * the user edits. Comparer sets for body properties and header properties are merged into one
 * dictionary. ObserveChanged subscribes to property-changed notifications for every key and reruns
 * that key's comparer on each change. It then adds the key to, or removes it from, the
 * caller-supplied editChanges collection. A signal is emitted only when that collection actually
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes
{
    internal class PriceCurveEditChangesService : IPriceCurveEditChangesService
    {
        private readonly Dictionary<string, IPriceCurvePropertyComparer> _comparers;

        public PriceCurveEditChangesService(IPriceCurveComparers priceCurveComparers,
            IPriceCurveHeaderComparers priceCurveHeaderComparers)
        {
            // The Dictionary constructor throws if the two comparer sets share a key.
            var comparers = priceCurveComparers.Comparers.Concat(priceCurveHeaderComparers.Comparers);
            _comparers = new Dictionary<string, IPriceCurvePropertyComparer>(comparers);
        }

        /// <summary>
        /// The editChanges collection is mutated on each notification, so the caller owns it and
        /// reads it after each emitted Unit. Disposing the subscription stops all property watches.
        /// </summary>
        public IObservable<Unit> ObserveChanged(PriceCurveViewModel viewModel,
            PriceCurveDefinition? priceCurveDefinition,
            ICollection<string> editChanges)
        {
            return Observable.Create<Unit>(obs =>
            {
                var disposable = _comparers
                    .Select(kvp => ObserveAndCompare(kvp, viewModel, priceCurveDefinition))
                    .Merge()
                    .Subscribe(change =>
                    {
                        if (UpdateEditChanges(change.Key, change.Value, editChanges))
                        {
                            obs.OnNext(Unit.Default);
                        }
                    });

                return () =>
                {
                    disposable.Dispose();
                };
            });
        }

        private static IObservable<KeyValuePair<string, bool>> ObserveAndCompare(
            KeyValuePair<string, IPriceCurvePropertyComparer> kvp,
            PriceCurveViewModel viewModel, PriceCurveDefinition? activeCurve)
        {
            // The comparer key doubles as the view-model property name to observe.
            return viewModel
                 .ObservePropertyChanged(kvp.Key)
                 .Select(vm => CheckChange(kvp.Key, kvp.Value, vm, activeCurve));
        }

        private static KeyValuePair<string, bool> CheckChange(string propertyName, IPriceCurvePropertyComparer comparer,
            PriceCurveViewModel viewModel, PriceCurveDefinition? activeCurve)
        {
            var compareResult = comparer.Compare(viewModel, activeCurve);

            return new KeyValuePair<string, bool>(propertyName, compareResult);
        }

        /// <summary>
        /// Returns true only when the collection changed. A matching property is removed, and this
        /// returns true only if it was listed. A differing property is added only if it is absent.
        /// </summary>
        private static bool UpdateEditChanges(string propertyName, bool comparerResult,
            ICollection<string> editChanges)
        {
            if (comparerResult)
            {
                return editChanges.Remove(propertyName);
            }

            if (!editChanges.Contains(propertyName))
            {
                editChanges.Add(propertyName);
                return true;
            }

            return false;
        }
    }
}
