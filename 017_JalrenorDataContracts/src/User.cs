/*
 * Read-only view of an application user with identity, flags and the permission lists the GUI
 * checks. UserExtensions derives rights from them: curve administration and approval through
 * HasPermission, FX publishing from FxCurvePermissions and crude access from
 * CurveGroupPermissions.
 */
namespace Jalrenor.DataContracts;

public class User : IIdentifiable
{
    /// <summary>
    /// The lists are kept as the same instances that were passed in and are later queried with
    /// List.Exists.
    /// </summary>
    public User(int id,
                string userName,
                string displayName,
                bool isAdmin,
                bool isEnabled,
                double spreadMultiplier,
                int? warnAfterInactivityMinutes,
                int? errorAfterInactivityMinutes,
                List<AuthorisationCurveGroup> curveGroupPermissions,
                List<AuthorisationCurveRegion> curveRegionPermissions,
                List<FxCurvePermission> fxCurvePermissions,
                List<UserChatTenorSelection> chatTenorSelections,
                List<AuthorisationUserPermission> authorisationUserPermissions)
    {
        Id = id;
        UserName = userName;
        DisplayName = displayName;
        IsAdmin = isAdmin;
        IsEnabled = isEnabled;
        SpreadMultiplier = spreadMultiplier;
        WarnAfterInactivityMinutes = warnAfterInactivityMinutes;
        ErrorAfterInactivityMinutes = errorAfterInactivityMinutes;
        CurveGroupPermissions = curveGroupPermissions;
        CurveRegionPermissions = curveRegionPermissions;
        FxCurvePermissions = fxCurvePermissions;
        ChatTenorSelections = chatTenorSelections;
        AuthorisationUserPermissions = authorisationUserPermissions;
    }

    public int Id { get; }
    public string UserName { get; }
    public string DisplayName { get; }
    public bool IsAdmin { get; }
    public bool IsEnabled { get; }
    /// <summary>
    /// The constructor does not set these two flags, so they stay false unless an object
    /// initializer sets them.
    /// </summary>
    public bool IsPublisher { get; init; }
    public bool IsEomRoll { get; init; }
    public double SpreadMultiplier { get; }
    public int? WarnAfterInactivityMinutes { get; }
    public int? ErrorAfterInactivityMinutes { get; }
    /// <summary>
    /// IsCrudeReader looks here for a readable group named "Crude", ignoring case.
    /// </summary>
    public List<AuthorisationCurveGroup> CurveGroupPermissions { get; }
    public List<AuthorisationCurveRegion> CurveRegionPermissions { get; }
    /// <summary>
    /// IsFxPublisher is true when any entry has CanUpdate.
    /// </summary>
    public List<FxCurvePermission> FxCurvePermissions { get; }
    public List<UserChatTenorSelection> ChatTenorSelections { get; }
    /// <summary>
    /// HasPermission matches CategoryName against the enum member name with ordinal, case-sensitive
    /// equality. An entry "CurveAdministration" with Value false grants nothing, and any matching
    /// entry with Value true is enough.
    /// </summary>
    public List<AuthorisationUserPermission> AuthorisationUserPermissions { get; }

    /// <summary>True when the user holds the permission named after the category with Value true.</summary>
    public bool HasPermission(PermissionCategory category)
        => AuthorisationUserPermissions.Exists(p => p.CategoryName == category.ToString() && p.Value);
}
