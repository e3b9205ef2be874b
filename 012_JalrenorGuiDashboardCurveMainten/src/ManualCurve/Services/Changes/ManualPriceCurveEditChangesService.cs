/*
 * Keeps a caller-owned collection of edited property names in step with the view model and signals
 * each time that collection changes. Each subscription merges one property-changed stream per
 * registered comparer and compares the view model with the given curve definition on every change.
 * It then adds or removes that property name, and it emits Unit only when the collection was
 * actually modified.
 */
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

internal class ManualPriceCurveEditChangesService : IManualPriceCurveEditChangesService
{
    private readonly Dictionary<string, IPropertyComparer> _comparers;

    public ManualPriceCurveEditChangesService(ICurveChangedObserverComparers curveChangedObserverComparers)
    {
        _comparers = curveChangedObserverComparers.Comparers;
    }
    
    public IObservable<Unit> ObserveChanged(
        ManualPriceCurveViewModel viewModel, 
        PriceCurveDefinition priceCurveDefinition, 
        ICollection<string> editChanges)
    {
        // Nothing is observed until something subscribes; each subscriber gets its own merged
        // streams, but all of them write to the same editChanges collection, and disposing the
        // subscription stops every merged stream.
        return Observable.Create<Unit>(obs =>
        {
            var subscription = Observable
                .Merge(_comparers.Select(kvp => ObserveAndCompare(kvp, viewModel, priceCurveDefinition)))
                .Subscribe(
                    change =>
                    {
                        if (UpdateEditChanges(change.Key, change.Value, editChanges))
                        {
                            obs.OnNext(Unit.Default);
                        }
                    });
            
            return () => subscription.Dispose();
        });
    }
    
    private static IObservable<KeyValuePair<string, bool>> ObserveAndCompare(
        KeyValuePair<string, IPropertyComparer> kvp,
        ManualPriceCurveViewModel viewModel,
        PriceCurveDefinition activeCurve)
    {
        return viewModel
            .ObservePropertyChanged(kvp.Key)
            .Select(vm => CheckChange(kvp.Key, kvp.Value, vm, activeCurve));
    }

    private static KeyValuePair<string, bool> CheckChange(string propertyName, IPropertyComparer comparer,
        ManualPriceCurveViewModel viewModel, PriceCurveDefinition activeCurve)
    {
        var comparerResult = comparer.Compare(viewModel, activeCurve);
        return new KeyValuePair<string, bool>(propertyName, comparerResult);
    }

    private static bool UpdateEditChanges(string propertyName, bool comparerResult, ICollection<string> editChanges)
    {
        // Remove returns false when the name was not listed, so a property that still matches
        // raises no notification.
        if (comparerResult) // matches, remove any existing
        {
            return editChanges.Remove(propertyName);
        }

        // doesn't match, add if not already present
        if (!editChanges.Contains(propertyName))                
        {
            editChanges.Add(propertyName);
            return true;
        }

        // Reached when the name is already listed. For example, when a lot size is edited from 10
        // to 12 and then to 13, the second edit leaves the collection as it is and emits nothing,
        // while a later return to 10 removes the name and notifies.
        return false;
    }
}
