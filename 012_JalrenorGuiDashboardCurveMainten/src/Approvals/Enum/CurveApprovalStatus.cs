/*
 * States a curve approval entry can be in. Each Display name gives the label text, such as
 * "Approval Pending" for ApprovalPending or "Rejection Pending" for RejectionPending, with spaces
 * added between words.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;

public enum CurveApprovalStatus
{
    [Display(Name = "Approval Required")]
    ApprovalRequired,
    [Display(Name = "Approval Pending")]
    ApprovalPending,
    [Display(Name = "Deletion Pending")]
    DeletionPending,
    [Display(Name = "Rejection Pending")]
    RejectionPending,
    [Display(Name = "Approved")]
    Approved,
    [Display(Name = "Rejected")]
    Rejected,
    [Display(Name = "Deleted")]
    Deleted,
    [Display(Name = "Cancelled")]
    Cancelled,
    [Display(Name = "Completed")]
    Completed
}
