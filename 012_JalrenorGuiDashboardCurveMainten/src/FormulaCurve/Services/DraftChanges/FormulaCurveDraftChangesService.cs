/*
 * Builds the draft-change dictionary for a formula curve by combining the common price-curve draft
 * changes with formula-specific ones. The common service runs first. Then each draft comparer
 * whose property differs from the active curve adds an entry, which is parsed and merged into the
 * editor's DraftChanges. PriceCurveEditor and FormulaCurve must be set before
 * UpdateDraftCurveChanges is called.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;

internal class FormulaCurveDraftChangesService : IFormulaCurveDraftChangesService
{
    private readonly IPriceCurveDraftChangesService _priceCurveDraftChangesService;
    private readonly Dictionary<string, IFormulaCurvePropertyComparer> _comparers;
    private readonly IPriceCurveDraftChangesParser _draftChangesParser;

    public FormulaCurveDraftChangesService(IPriceCurveDraftChangesService priceCurveDraftChangesService,
        IFormulaCurveDraftComparers formulaCurveDraftComparers,
        IPriceCurveDraftChangesParser  priceCurveDraftChangesParser)
    {
        _priceCurveDraftChangesService = priceCurveDraftChangesService;
        _comparers = formulaCurveDraftComparers.Comparers;
        _draftChangesParser = priceCurveDraftChangesParser;
    }

    public PriceCurveEditorViewModel PriceCurveEditor { get; set; }

    public FormulaCurveViewModel FormulaCurve { get; set; }

    public void UpdateDraftCurveChanges(PriceCurveDefinition activeCurve)
    {
        // This is called before DraftChanges is read below, so the copy picks up whatever this
        // call left there.
        _priceCurveDraftChangesService.UpdateDraftCurveChanges(PriceCurveEditor, PriceCurveEditor.PriceCurve,
            activeCurve);

        var curveChanges = GetDraftCurveChanges(FormulaCurve, activeCurve);
        var parsedCurveChanges = _draftChangesParser.ParseChanges(curveChanges);

        // Copies the existing drafts, or starts empty when DraftChanges is null, and then assigns
        // a new dictionary instead of changing the old one.
        var result = new Dictionary<string, object?>(PriceCurveEditor.DraftChanges ?? new Dictionary<string, object?>());

        // If a key is already present, the parsed formula entry overwrites the earlier value.
        foreach (var curveChange in parsedCurveChanges)
            result[curveChange.Key] = curveChange.Value;

        PriceCurveEditor.DraftChanges = result;
    }

    /// <summary>
    /// Only properties that differ get an entry. For example, if PriceFormula equals the active
    /// curve's formula, the result is an empty dictionary.
    /// </summary>
    private Dictionary<string, object?> GetDraftCurveChanges(FormulaCurveViewModel viewModel,
        PriceCurveDefinition activeCurve)
        => _comparers
            .Select(kvp => CheckChange(kvp.Key, kvp.Value, viewModel, activeCurve))
            .Where(value => value.HasValue)
            .Select(kvp => kvp!.Value)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

    /// <summary>
    /// The stored value is the active curve's value, not the edited view model value.
    /// </summary>
    private static KeyValuePair<string, object?>? CheckChange(string propertyName, IFormulaCurvePropertyComparer comparer,
        FormulaCurveViewModel viewModel, PriceCurveDefinition activeCurve)
        => comparer.Compare(viewModel, activeCurve) 
            ? null 
            : new KeyValuePair<string, object?>(propertyName, comparer.GetValue(activeCurve));
}
