/*
 * Reports when properties of a ManualPriceCurveViewModel that are still unset get their first
 * value. One single-change stream is built per name and the streams are merged. The caller's list
 * is mutated as names arrive, so it always shows what is still unset. The returned stream
 * completes once the list is empty.
 */
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

internal class ManualPriceCurveUnsetFieldsService : IManualPriceCurveUnsetFieldsService
{
    public IObservable<Unit> ObserveUnsetFields(ManualPriceCurveViewModel viewModel, IList<string> unsetFields)
    {
        // Select is lazy, so the names are read from the list at the moment Merge subscribes, not
        // at the moment this method is called.
        var changes = unsetFields.Select(prop => ObserveProperty(viewModel, prop));

        return Observable.Create<Unit>(obs =>
        {
            // Merge all property changes, and remove the property from the list of unset fields when the first signal is received for that property.
            var subscription = changes.Merge()
                                      .Subscribe(property =>
                                      {
                                          unsetFields.Remove(property);
                                          obs.OnNext(Unit.Default);

                                          // Completion is raised only here; an initially empty
                                          // list produces no signal and so never reaches this
                                          // check.
                                          if (unsetFields.Count == 0)
                                          {
                                              obs.OnCompleted();
                                          }
                                      });

            return () =>
            {
                // Disposing the merged subscription detaches every remaining property listener.
                subscription.Dispose();
            };
        });
    }

    private static IObservable<string> ObserveProperty(ManualPriceCurveViewModel viewModel, string propertyName)
    {
        // Take(1) ends each property's stream after its first change, so each name is removed and
        // signalled at most once.
        return viewModel.ObservePropertyChanged(propertyName).Select(_ => propertyName).Take(1);
    }
}
