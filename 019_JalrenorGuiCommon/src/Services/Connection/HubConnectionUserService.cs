using Jalrenor.DataContracts.Configuration;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Takes the user name from the settings file when it names one, else from the OS log-on.
/// </summary>
public class HubConnectionUserService : IHubConnectionUserService
{
    private readonly IConfigProvider _configProvider;

    public HubConnectionUserService(IConfigProvider configProvider)
    {
        _configProvider = configProvider;
    }

    public string HeaderName => "X-Jalrenor-User";

    public string UserName =>
        string.IsNullOrWhiteSpace(_configProvider.Configuration.UserName)
            ? Environment.UserName
            : _configProvider.Configuration.UserName;
}
