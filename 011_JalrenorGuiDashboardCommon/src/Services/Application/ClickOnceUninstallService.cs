using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Microsoft.Win32;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application;

/// <summary>
/// Finds the old ClickOnce installation of the dashboard through its entry in the current user's
/// uninstall list, and removes it by running that entry's uninstall command.
/// </summary>
public class ClickOnceUninstallService : IClickOnceUninstallService
{
    private const string UninstallKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
    private const string DisplayName = "JALRENOR Dashboard";

    public bool CheckIfClickOnceInstalled() => GetUninstallString() is not null;

    /// <summary>
    /// True when the uninstall command ran and exited with code 0; false when there was nothing
    /// to uninstall or the command failed.
    /// </summary>
    public IObservable<bool> Uninstall(IScheduler scheduler)
    {
        return Observable.Start(() =>
        {
            var uninstallString = GetUninstallString();
            if (uninstallString is null) return false;

            // The command is "<program> <arguments>", e.g. rundll32.exe dfshim.dll,ShArpMaintain ...
            var separator = uninstallString.IndexOf(' ');
            var startInfo = separator < 0
                ? new ProcessStartInfo(uninstallString)
                : new ProcessStartInfo(uninstallString[..separator], uninstallString[(separator + 1)..]);

            using var process = Process.Start(startInfo);
            if (process is null) return false;
            process.WaitForExit();
            return process.ExitCode == 0;
        }, scheduler);
    }

    private static string? GetUninstallString()
    {
        using var uninstallKey = Registry.CurrentUser.OpenSubKey(UninstallKeyPath);
        if (uninstallKey is null) return null;

        foreach (var name in uninstallKey.GetSubKeyNames())
        {
            using var appKey = uninstallKey.OpenSubKey(name);
            if (appKey?.GetValue("DisplayName") as string == DisplayName)
                return appKey.GetValue("UninstallString") as string;
        }

        return null;
    }
}
