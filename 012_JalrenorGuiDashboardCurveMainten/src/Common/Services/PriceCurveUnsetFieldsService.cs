/*
 * Watches a set of curve view model properties and reports each one's first change, finishing once
 * every listed property has changed at least once.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public class PriceCurveUnsetFieldsService : IPriceCurveUnsetFieldsService
{
    public IObservable<Unit> ObserveUnsetFields(PriceCurveViewModel priceCurve, IList<string> unsetFields)
    {
        // Take(1) in ObserveProperty keeps only the first change of each property.
        IEnumerable<IObservable<string>> changes = unsetFields.Select(prop => ObserveProperty(priceCurve, prop));
        return Observable.Create<Unit>(observer =>
            {
                IDisposable subscription = changes
                    .Merge()
                    .Subscribe(property =>
                    {
                        // Removing from the caller's list makes it shrink as fields are set; with
                        // six names, the sixth distinct change empties it and completes the
                        // stream.
                        unsetFields.Remove(property);
                        observer.OnNext(Unit.Default);
                        if (unsetFields.Count == 0)
                        {
                            observer.OnCompleted();
                        }
                    });
                return () => subscription.Dispose();
            }
        );
    }

    static IObservable<string> ObserveProperty(PriceCurveViewModel viewModel, string propertyName) =>
        viewModel.ObservePropertyChanged(propertyName).Select(_ => propertyName).Take(1);
}
