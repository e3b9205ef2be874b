/*
 * Turns price curve definitions into status items for the manual curve list, dropping deleted
 * definitions first. It then hands off to the shared base factory, giving it the actioning user
 * and pending curve selectors.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    internal sealed class PriceCurveDefinitionItemCollectionFactory :
        CurveDefinitionItemCollectionFactory<PriceCurveDefinitionStatusItem, PriceCurveDefinition>,
        IPriceCurveDefinitionItemCollectionFactory
    {
        public List<PriceCurveDefinitionStatusItem> CreateCollection(IList<PriceCurveDefinition> curveDefinitions, int userId)
        {
            // Deleted definitions are filtered here, so they never reach the base factory or
            // produce an item.
            var curveDefs = curveDefinitions.Where(curve => curve.Status is not EntityStatus.Deleted).ToList();
            return CreateCollection(curveDefs,
                curve => curve.ActionedByUserId,
                curve => curve.PendingCurveId,
                userId);
        }

        /// <summary>
        /// Supplies the concrete item type for the base factory, passing the three draft and
        /// approval flags straight through.
        /// </summary>
        protected override PriceCurveDefinitionStatusItem CreateItem(PriceCurveDefinition curve,
            bool isDraftCurrentUser, bool isDraftOtherUser, bool isActivePendingApproval)
        {
            return new PriceCurveDefinitionStatusItem(curve, isDraftCurrentUser, isDraftOtherUser, isActivePendingApproval);
        }
    }
}
