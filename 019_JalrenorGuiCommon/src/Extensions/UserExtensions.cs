using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Extensions;

/// <summary>
/// Rights derived from the user's permission lists.
/// </summary>
public static class UserExtensions
{
    /// <summary>
    /// May create and edit curve definitions (curve maintenance).
    /// </summary>
    public static bool IsCurveAdmin(this User user) => user.HasPermission(PermissionCategory.CurveAdministration);

    /// <summary>
    /// May approve or reject curve drafts; the same right lets markets show every draft.
    /// </summary>
    public static bool IsCurveAdminApprover(this User user) => user.HasPermission(PermissionCategory.AtlasAdmin);

    /// <summary>
    /// May update at least one FX curve.
    /// </summary>
    public static bool IsFxPublisher(this User user) => user.FxCurvePermissions.Exists(p => p.CanUpdate);

    /// <summary>
    /// May read the Crude curve group; such users get the daily (Dated Brent) pricing page.
    /// </summary>
    public static bool IsCrudeReader(this User user) =>
        user.CurveGroupPermissions.Exists(p => p.CanRead &&
                                               string.Equals(p.CurveGroup.Name, "Crude", StringComparison.OrdinalIgnoreCase));
}
