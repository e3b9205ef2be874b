/*
 * Builds a map from property name to the active curve's value for each registered property whose
 * view model value differs from that curve. Each comparer runs once, and a match makes CheckChange
 * return null, which is filtered out, so matching properties never appear. The stored values come
 * from the curve, not from the edited view model, and they may be null.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

internal class DraftCurveChangesService : IDraftCurveChangesService
{
    private readonly Dictionary<string, IPropertyComparer> _comparers;

    public DraftCurveChangesService(IDraftCurveChangeComparers draftCurveChangesComparers)
    {
        _comparers = draftCurveChangesComparers.Comparers;
    }

    public Dictionary<string, object?> GetDraftCurveChanges(ManualPriceCurveViewModel viewModel,
        PriceCurveDefinition activeCurve)
    {
        return _comparers
            .Select(kvp => CheckChange(kvp.Key, kvp.Value, viewModel, activeCurve))
            .Where(value => value != null)
            .Select(kvp => kvp!.Value)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    private static KeyValuePair<string, object?>? CheckChange(string propertyName, IPropertyComparer comparer,
        ManualPriceCurveViewModel viewModel, PriceCurveDefinition activeCurve)
    {
        return comparer.Compare(viewModel, activeCurve)
            ? null
            : new KeyValuePair<string, object?>(propertyName, comparer.GetValue(activeCurve));
    }
}
