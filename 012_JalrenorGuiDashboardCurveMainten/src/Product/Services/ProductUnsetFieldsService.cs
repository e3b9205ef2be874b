/*
 * Builds a sequence that ticks the first time each listed property raises a property change. Each
 * tick removes that name from the caller's list, and the sequence completes once the list is
 * empty.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

/// <inheritdoc />
internal class ProductUnsetFieldsService : IProductUnsetFieldsService
{
    /// <inheritdoc />
    public IObservable<Unit> ObserveUnsetFields(ProductViewModel viewModel, IList<string> unsetFields)
    {
        // This is lazy: the per-property observables are built only when Merge enumerates this at
        // subscription.
        var changes = unsetFields.Select(prop => ObserveProperty(viewModel, prop));

        return Observable.Create<Unit>(obs =>
        {
            var disposable = changes
                .Merge()
                .Subscribe(property =>
                {
                    // This mutates the list passed in, so the caller can see which names are still
                    // unset.
                    unsetFields.Remove(property);
                    obs.OnNext(Unit.Default);

                    if (unsetFields.Count == 0)
                        obs.OnCompleted();
                });

            return () => disposable.Dispose();
        });
    }

    private static IObservable<string> ObserveProperty(ProductViewModel viewModel, string propertyName)
    {
        return viewModel.ObservePropertyChanged(propertyName)
                        .Select(_ => propertyName)
                        .Take(1);
    }
}
