namespace Jalrenor.Gui.Dashboard.Layout.Enum;

/// <summary>
/// The group a navigation menu item sits in; it also picks the group's icon.
/// </summary>
public enum MenuGroupType
{
    Markets,
    PublicationControls,
    FeesAndPremiums,
    CurveMaintenance,
    ChatScraper,
    Fx,
    Admin
}
