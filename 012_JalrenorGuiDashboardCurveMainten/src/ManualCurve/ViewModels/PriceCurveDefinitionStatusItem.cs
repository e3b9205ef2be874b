/*
 * Adapts a PriceCurveDefinition to the generic status base, passing the definition along with its
 * Name; the three draft and approval flags default to false, so callers pass only those that
 * apply.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels
{
    public sealed class PriceCurveDefinitionStatusItem : CurveDefinitionStatusItem<PriceCurveDefinition>
    {
        /// <summary>
        /// curveDefinition.Name is read while the base-call arguments are built, so a null
        /// definition throws a NullReferenceException before the base constructor runs.
        /// </summary>
        public PriceCurveDefinitionStatusItem(
            PriceCurveDefinition curveDefinition,
            bool isDraftCurrentUser = false,
            bool isDraftOtherUser = false,
            bool isActivePendingApproval = false)
            : base(curveDefinition, curveDefinition.Name, isDraftCurrentUser, isDraftOtherUser, isActivePendingApproval)
        {
        }
    }
}
