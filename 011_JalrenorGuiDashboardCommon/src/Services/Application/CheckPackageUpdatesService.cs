using System.Reactive.Linq;
using Windows.ApplicationModel;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application;

/// <summary>
/// Asks the OS whether a newer version of this application's package is available. A process
/// running without package identity (or on a system without packages) has nothing to update, so it
/// reports NoUpdates.
/// </summary>
public class CheckPackageUpdatesService : ICheckPackageUpdatesService
{
    public IObservable<PackageUpdateAvailability> GetPackageUpdateAvailability()
    {
        return Observable.FromAsync(async () =>
        {
            Package package;
            try
            {
                package = Package.Current;
            }
            catch (Exception)
            {
                return PackageUpdateAvailability.NoUpdates;
            }

            var result = await package.CheckUpdateAvailabilityAsync();
            return result.Availability;
        });
    }
}
