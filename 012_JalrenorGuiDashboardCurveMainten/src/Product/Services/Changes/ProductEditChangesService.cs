/*
 * Keeps a caller-owned collection of property names whose view model values differ from a stored
 * product definition. For each comparer it watches change notifications for that one property,
 * reruns the comparison against the definition captured at call time, and merges every result into
 * one stream. Each result adds or removes the name in editChanges. The returned observable emits
 * only when that collection actually changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

internal class ProductEditChangesService : IProductEditChangesService
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductEditChangesService"/> class.
    /// </summary>
    /// <param name="productChangedObserverComparers"></param>
    public ProductEditChangesService(IProductChangedObserverComparers productChangedObserverComparers)
    {
        _comparers = productChangedObserverComparers.Comparers;
    }

    public IObservable<Unit> ObserveChanged(ProductViewModel viewModel, ProductDefinition productDefinition, ICollection<string> editChanges)
    {
        // Nothing is watched until subscription, and disposing the subscription detaches every
        // merged property observer.
        return Observable.Create<Unit>(obs =>
        {
            var dispose = _comparers.Select(kvp =>
                ObserveAndCompare(kvp, viewModel, productDefinition))
                .Merge()
                .Subscribe(change =>
                {
                    if (UpdateEditChanges(change.Key, change.Value, editChanges))
                    {
                        obs.OnNext(Unit.Default);
                    }
                });

            return () => dispose.Dispose();
        });
    }

    private static IObservable<KeyValuePair<string, bool>> ObserveAndCompare(
        KeyValuePair<string, IPropertyComparer> kvp,
        ProductViewModel viewModel,
        ProductDefinition activeProduct)
    {
        return viewModel.ObservePropertyChanged(kvp.Key)
            .Select(vm => CheckChange(kvp.Key, kvp.Value, vm, activeProduct));
    }

    private static KeyValuePair<string, bool> CheckChange(
        string propertyName,
        IPropertyComparer comparer,
        ProductViewModel viewModel,
        ProductDefinition activeProduct)
    {
        var comparerResult = comparer.Compare(viewModel, activeProduct);

        return new KeyValuePair<string, bool>(propertyName, comparerResult);
    }

    private readonly Dictionary<string, IPropertyComparer> _comparers;
    /// <summary>
    /// Returns true only when editChanges changed. A match removes the name, returning false if it
    /// was absent, and a mismatch adds it once. For example, editing Name away and back adds it and
    /// then removes it, giving two emissions.
    /// </summary>
    private static bool UpdateEditChanges(string propertyName, bool comparerResult, ICollection<string> editChanges)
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
