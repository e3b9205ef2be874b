/*
 * Builds the selectable curve group list for the filter from the distinct groups of the price
 * curve definitions, plus the supplied FX group when any FX curve definitions exist. Items are
 * preselected from the given ids, or all selected when no ids are given.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.CurveSettings.Services
{
    internal class CurveGroupFilterProvider : ICurveGroupFilterProvider
    {
        public List<SelectableCurveGroupItem> GetCurveGroups(
            IList<PriceCurveDefinition> priceCurveDefinitions,
            IList<DataContracts.FxCurveDefinition> fxCurveDefinitions,
            IList<int> selectedCurveGroupIds,
            CurveGroup fxCurveGroup)
        {
            // Distinct by id through the comparer, so two definitions sharing a group give one
            // item, in order of first appearance.
            var allCurveGroups = priceCurveDefinitions
                .Select(def => def.ProductDefinition.CurveGroup)
                .Distinct(new CurveGroupIdComparer()).ToList();
            if (fxCurveDefinitions.Count > 0)
            {
                allCurveGroups.Add(fxCurveGroup);
            }

            var curveGroups = allCurveGroups.Select(cg => new SelectableCurveGroupItem(cg.Name, false, cg.Id))
                .ToList();

            if (selectedCurveGroupIds.Count > 0)
            {
                curveGroups.ForEach(item =>
                    item.IsSelected = selectedCurveGroupIds.Any(id => id == item.Id));
            }
            else
            {
                curveGroups.ForEach(item => item.IsSelected = true);
            }

            return curveGroups;
        }
    }
}
