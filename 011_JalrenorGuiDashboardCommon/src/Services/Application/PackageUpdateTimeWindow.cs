namespace Jalrenor.Gui.Dashboard.Common.Services.Application;

/// <summary>
/// The daily window in which no package update check runs: the working day, so the update dialog
/// that asks to close the application does not appear while prices are being published.
/// </summary>
internal sealed class PackageUpdateTimeWindow : IPackageUpdateTimeWindow
{
    public TimeOnly DisableStartTime { get; } = new(7, 0);

    public TimeOnly DisableEndTime { get; } = new(18, 0);
}
