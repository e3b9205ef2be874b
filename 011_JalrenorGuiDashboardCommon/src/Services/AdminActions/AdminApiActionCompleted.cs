namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

/// <summary>
/// The result of an admin action that the service accepted, with any warning it returned.
/// </summary>
public class AdminApiActionCompleted
{
    public AdminApiActionCompleted()
    {
    }

    public AdminApiActionCompleted(string? warningMessage)
    {
        WarningMessage = warningMessage;
    }

    public string? WarningMessage { get; }

    public bool CompletedWithWarnings => !string.IsNullOrEmpty(WarningMessage);
}
