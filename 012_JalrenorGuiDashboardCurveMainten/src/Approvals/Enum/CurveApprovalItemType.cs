/*
 * Kinds of curve an approval entry can concern, each with a display name; Fx shows as "Fx Curve".
 */
using System.ComponentModel.DataAnnotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;

public enum CurveApprovalItemType
{
    [Display(Name = "Manual")]
    Manual,
    [Display(Name = "External")]
    External,
    [Display(Name = "Calculated")] 
    Calculated,
    [Display(Name = "Fx Curve")]
    Fx
}
