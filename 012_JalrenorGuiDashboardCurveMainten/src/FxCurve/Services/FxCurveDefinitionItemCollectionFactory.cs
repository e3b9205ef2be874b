/*
 * Builds the status items listed for FX curve definitions by supplying the FX-specific parts to
 * the shared generic collection factory: how to read the actioning user and the pending curve id
 * from a definition, and how to wrap one definition with its draft and approval flags.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services
{
    internal sealed class FxCurveDefinitionItemCollectionFactory : CurveDefinitionItemCollectionFactory<FxCurveDefinitionStatusItem, FxCurveDefinition>, IFxCurveDefinitionItemCollectionFactory
    {
        public List<FxCurveDefinitionStatusItem> CreateCollection(IList<FxCurveDefinition> curveDefinitions, int userId)
        {
            // Hands the base class the two selectors together with the current user's id.
            return CreateCollection(
                curveDefinitions,
                curve => curve.ActionedByUserId,
                curve => curve.PendingCurveId,
                userId);
        }

        /// <summary>
        /// Wraps one definition with the three flags worked out by the base class.
        /// </summary>
        protected override FxCurveDefinitionStatusItem CreateItem(FxCurveDefinition curve, bool isDraftCurrentUser, bool isDraftOtherUser, bool isActivePendingApproval)
        {
            return new FxCurveDefinitionStatusItem(curve, isDraftCurrentUser, isDraftOtherUser, isActivePendingApproval);
        }
    }
}
