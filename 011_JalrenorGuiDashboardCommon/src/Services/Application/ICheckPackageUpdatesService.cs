/*
 * Exposes package update availability as an observable of PackageUpdateAvailability values.
 */
using System;
using System.Reactive.Concurrency;
using Windows.ApplicationModel;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application {
    public interface ICheckPackageUpdatesService {
        IObservable<PackageUpdateAvailability> GetPackageUpdateAvailability();
    }
}
