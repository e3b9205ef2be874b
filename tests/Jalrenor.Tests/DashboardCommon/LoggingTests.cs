/*
 * Writes one warning with a unique marker through the host's logger factory, then looks for the
 * formatted line in the log file under the temp settings folder.
 */
using Jalrenor.ServiceContracts;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>Logging through DashboardLoggerFactory writes where common.config says.</summary>
public class LoggingTests
{
    [Fact]
    public async Task LoggedLines_GoToTheLogFileUnderTheSettingsFolder()
    {
        using var app = new TempAppFolder();
        await using var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var marker = Guid.NewGuid().ToString("N");

        host.Get<ILoggerFactory>().Create(typeof(LoggingTests)).Warn("marker " + marker);

        // FileShare.ReadWrite allows reading while the logger may still hold the file open.
        using var log = new StreamReader(File.Open(Path.Combine(app.Folder, "Logs", "JalrenorDashboard.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        Assert.Contains($"WARN  {typeof(LoggingTests).FullName} - marker {marker}", log.ReadToEnd());
    }
}
