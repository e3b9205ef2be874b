/*
 * Releases the dependency injection container and then ends the WPF application; Shutdown awaits
 * disposal first, so services are torn down before the application exits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application;

/// <summary>
///     Disposes the service provider and then shuts down the current application.
/// </summary>
[ExcludeFromCodeCoverage]
public class ApplicationShutdownService : IApplicationShutdownService
{
    private readonly IServiceProvider _serviceProvider;

    public ApplicationShutdownService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public async Task Shutdown()
    {
        await DisposeServices();

        System.Windows.Application.Current.Shutdown();
    }

    private async Task DisposeServices()
    {
        // Providers that do not implement IAsyncDisposable are skipped, and shutdown still
        // proceeds.
        if (_serviceProvider is not IAsyncDisposable disposable)
        {
            return;
        }

        await disposable.DisposeAsync()
                        .ConfigureAwait(false);
    }
}
