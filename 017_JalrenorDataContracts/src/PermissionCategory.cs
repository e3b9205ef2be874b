namespace Jalrenor.DataContracts;

/// <summary>Permission and configuration categories; compared by name with CategoryName strings.</summary>
public enum PermissionCategory
{
    AtlasAdmin,
    BetaTester,
    CurveAdministration,
    EOM,
    ExtSystem
}
