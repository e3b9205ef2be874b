/*
 * Kinds of startup failure. ApiAuthenticationFailed is the default zero value, so an unset field
 * reads as that error.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection {
    public enum SystemStartupError {
        ApiAuthenticationFailed,
        AuthorizationFailed,
        SingleSignOnFailed,
        HubInitializeFailed,
        ObsoleteClient,
        UnexpectedError
    }
}
