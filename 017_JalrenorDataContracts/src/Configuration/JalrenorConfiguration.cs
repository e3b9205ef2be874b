namespace Jalrenor.DataContracts.Configuration;

/// <summary>Settings of the dashboard's environment; the defaults point at a server on this machine.</summary>
public class JalrenorConfiguration
{
    public string EnvironmentName { get; init; } = "LOCAL";

    /// <summary>Where feedback mails are sent.</summary>
    public string HelpDistribution { get; init; } = "";

    /// <summary>Where access requests and feedback are also sent.</summary>
    public string HelpDistributionSlack { get; init; } = "";
    public string AdminApiBaseUrl { get; init; } = "http://127.0.0.1:5080/";
    public string AdminApiHubUrl { get; init; } = "http://127.0.0.1:5080/hubs/adminapi";
    public string CurvePublisherHubUrl { get; init; } = "http://127.0.0.1:5080/hubs/curvepublisher";
    public List<int> ReconnectDelaysSeconds { get; init; } = [0, 2, 5, 10, 30];
    public int MaxManualRestarts { get; init; } = 3;

    /// <summary>User name sent to the server instead of the OS user name, when set.</summary>
    public string? UserName { get; init; }
}
