/*
 * Keeps a shared collection of changed property names up to date while a formula curve is being
 * edited, measured against the active curve definition. ObserveChanged merges the common
 * price-curve change stream with a formula-specific stream, so subscribers get one notification
 * stream for both halves. The formula stream watches each property named in the comparer table and
 * compares it with the definition after each change of that property. FormulaCurve and PriceCurve
 * are read when ObserveChanged runs, so they must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

internal class FormulaCurveEditChangesService : IFormulaCurveEditChangesService
{
    private readonly IPriceCurveEditChangesService _priceCurveEditChangesService;
    /// <summary>
    /// Keys are view model property names. The same key is watched for change notifications and is
    /// written into the edit-changes collection.
    /// </summary>
    private readonly Dictionary<string, IFormulaCurvePropertyComparer> _comparers;

    public FormulaCurveEditChangesService(IPriceCurveEditChangesService priceCurveEditChangesService,
        IFormulaCurveComparers formulaCurveComparers)
    {
        _priceCurveEditChangesService = priceCurveEditChangesService;
        _comparers = formulaCurveComparers.Comparers;
    }

    public IObservable<Unit> ObserveChanged(PriceCurveDefinition priceCurveDefinition,
        ICollection<string> editChanges)
    {
        var ob1 = _priceCurveEditChangesService.ObserveChanged(PriceCurve, priceCurveDefinition, editChanges);
        var ob2 = ObserveFormulaCurveChanged(FormulaCurve, priceCurveDefinition, editChanges);

        return Observable.Merge(ob1, ob2);
    }

    public FormulaCurveViewModel FormulaCurve { get; set; }

    public PriceCurveViewModel PriceCurve { get; set; }

    private IObservable<Unit> ObserveFormulaCurveChanged(FormulaCurveViewModel viewModel,
        PriceCurveDefinition priceCurveDefinition, ICollection<string> editChanges)
        => Observable.Create<Unit>(obs =>
        {
            // Each comparer entry yields its own property stream. Merging them lets one
            // subscription cover every property, and that subscription is disposed when the outer
            // subscriber unsubscribes.
            var subscription = _comparers
                .Select(kvp => ObserveAndCompare(kvp, viewModel, priceCurveDefinition))
                .Merge()
                .Subscribe(change =>
                {
                    // A notification is sent only when the collection really changed, so further
                    // edits that leave a property in the same changed or unchanged state make no
                    // noise.
                    if (UpdateEditChanges(change.Key, change.Value, editChanges))
                        obs.OnNext(Unit.Default);
                });

            return () => subscription.Dispose();
        });

    private static IObservable<KeyValuePair<string, bool>> ObserveAndCompare(
        KeyValuePair<string, IFormulaCurvePropertyComparer> kvp,
        FormulaCurveViewModel viewModel, PriceCurveDefinition activeCurve) =>
        viewModel.ObservePropertyChanged(kvp.Key)
            .Select(vm => CheckChange(kvp.Key, kvp.Value, vm, activeCurve));

    private static KeyValuePair<string, bool> CheckChange(string propertyName, IFormulaCurvePropertyComparer comparer,
        FormulaCurveViewModel viewModel,
        PriceCurveDefinition activeCurve)
    {
        var comparerResult = comparer.Compare(viewModel, activeCurve);

        return new KeyValuePair<string, bool>(propertyName, comparerResult);
    }

    /// <summary>
    /// Returns whether editChanges was modified. If the property now matches and was listed, Remove
    /// returns true. If it differs and is already listed, nothing changes and false is returned. If
    /// it newly differs, it is added once and true is returned.
    /// </summary>
    private static bool UpdateEditChanges(string propertyName, bool comparerResult,
        ICollection<string> editChanges)
    {
        if (comparerResult)
            return editChanges.Remove(propertyName);

        if (editChanges.Contains(propertyName))
            return false;

        editChanges.Add(propertyName);

        return true;
    }
}
