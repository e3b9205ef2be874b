/*
 * Lists one FX curve definition with its draft and approval flags, using the definition's Name as
 * the display text passed to the shared base item.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels
{
    public sealed class FxCurveDefinitionStatusItem : CurveDefinitionStatusItem<FxCurveDefinition>
    {
        /// <summary>
        /// All three flags default to false, so an item built without them carries no draft or
        /// pending state.
        /// </summary>
        public FxCurveDefinitionStatusItem(FxCurveDefinition curveDefinition, bool isDraftCurrentUser = false, bool isDraftOtherUser = false, bool isActivePendingApproval = false)
            : base(
                curveDefinition,
                curveDefinition.Name,
                isDraftCurrentUser,
                isDraftOtherUser,
                isActivePendingApproval)
        {
        }
    }
}
