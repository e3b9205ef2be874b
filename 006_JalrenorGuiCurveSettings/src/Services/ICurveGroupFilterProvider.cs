/*
 * Builds the selectable curve-group items for the filter from price and FX curve definitions and
 * the currently selected group ids. The FX curve group is passed in separately as a whole object.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services;

public interface ICurveGroupFilterProvider
{
    List<SelectableCurveGroupItem> GetCurveGroups(IList<PriceCurveDefinition> priceCurveDefinitions,
                                                  IList<FxCurveDefinition> fxCurveDefinitions,
                                                  IList<int> selectedCurveGroupIds,
                                                  CurveGroup fxCurveGroup);
}
