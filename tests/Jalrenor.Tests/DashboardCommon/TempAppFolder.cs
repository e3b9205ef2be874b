using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>
/// The application identity with its settings folder (and mutex name) made unique to one test, so the settings
/// file and the log go to a temp folder.
/// </summary>
public sealed class TempAppFolder : IJalrenorApplicationRunService, IDisposable
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "jalrenor-tests", Guid.NewGuid().ToString("N"));

    public WebSocketClientType WebSocketClientType => WebSocketClientType.Dashboard;
    public string MutexInstanceName => "JALRENOR_TEST_" + Path.GetFileName(Folder);
    public string SettingsPath => Folder;

    public void Register(IServiceCollection services) =>
        services.Replace(ServiceDescriptor.Singleton<IJalrenorApplicationRunService>(this));

    public void Dispose()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
