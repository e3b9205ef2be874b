namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Start-up failures that no retry can mend.
/// </summary>
public enum FatalHubConnectionError
{
    None,
    AccessDenied,
    NamedPipesConnectionFailure,
    ObsoleteClient,
    GroupAuthorizationFailed
}
