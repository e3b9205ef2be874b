/*
 * Builds the draft-change map for a price curve editor. Each registered property comparer checks
 * the edited view model against the active curve definition, and every property found to differ is
 * collected by name. The map is then passed through the draft changes parser and assigned to the
 * editor's DraftChanges.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

public class PriceCurveDraftChangesService : IPriceCurveDraftChangesService
{
	private readonly IPriceCurveDraftChangesParser _draftChangesParser;
	/// <summary>
	/// Keyed by property name; these keys become the keys of the draft-change dictionary.
	/// </summary>
	private readonly Dictionary<string, IPriceCurvePropertyComparer> _comparers;

	/// <summary>
	/// Initializes a new instance of the <see cref="PriceCurveDraftChangesService" /> class.
	/// </summary>
	/// <param name="draftComparers">An instance of <see cref="IPriceCurveDraftComparers" />.</param>
	/// <param name="draftChangesParser">An instance of <see cref="IPriceCurveDraftChangesParser" />.</param>
	public PriceCurveDraftChangesService(IPriceCurveDraftComparers draftComparers,
		IPriceCurveDraftChangesParser draftChangesParser)
	{
		_draftChangesParser = draftChangesParser;
		_comparers = draftComparers.Comparers;
	}

	/// <inheritdoc />
	public void UpdateDraftCurveChanges(PriceCurveEditorViewModel priceCurveEditor,
		PriceCurveViewModel priceCurve, PriceCurveDefinition activeCurve)
	{
		var draftChanges = this.GetDraftCurveChanges(priceCurve, activeCurve);

		priceCurveEditor.DraftChanges = _draftChangesParser.ParseChanges(draftChanges);
	}

	private Dictionary<string, object> GetDraftCurveChanges(
		PriceCurveViewModel viewModel, PriceCurveDefinition activeCurve)
	{
		// Keys come from the comparer dictionary, so ToDictionary meets no duplicates; when
		// nothing differs the result is an empty dictionary.
		return _comparers
			.Select(kvp => CheckChange(kvp.Key, kvp.Value, viewModel, activeCurve))
			.Where(value => value.HasValue)
			.Select(kvp => kvp!.Value)
			.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
	}

	private static KeyValuePair<string, object>? CheckChange(
		string propertyName,
		IPriceCurvePropertyComparer comparer,
		PriceCurveViewModel viewModel,
		PriceCurveDefinition activeCurve)
	{
		// A true result means the property is unchanged, so it is left out of the map.
		if (comparer.Compare(viewModel, activeCurve))
		{
			return null;
		}

		// The recorded value is read from the active curve, not from the view model.
		return new KeyValuePair<string, object>(propertyName, comparer.GetValue(activeCurve));
	}
}
