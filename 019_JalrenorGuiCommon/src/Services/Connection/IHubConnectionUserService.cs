namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// The identity the dashboard presents to the backend on every hub connection and HTTP request.
/// </summary>
public interface IHubConnectionUserService
{
    /// <summary>
    /// Name of the request header that carries <see cref="UserName"/>.
    /// </summary>
    string HeaderName { get; }

    string UserName { get; }
}
