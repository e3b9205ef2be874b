/*
 * Kinds of action an approval entry can carry; None is the only one without a display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;

public enum CurveApprovalActionType
{
    None,
    [Display(Name = "Update")]
    Update,
    [Display(Name = "Create")]
    Create,
    [Display(Name = "Delete")]
    Delete
}
