/*
 * Starts the dashboard test host with only App's own service and module registrations, reached
 * through reflection on App's non-public static methods, and keeps the host's configuration
 * provider in place. One test checks that the combined registrations build with validation, and
 * that every closed singleton outside the WPF DependencyObject hierarchy resolves from the running
 * host. The other builds the menu for ten dashboard pages. It then checks that App's view
 * registrations resolve each menu page name to a view type with that same name.
 */
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Dashboard.Application;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Layout.Services;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Jalrenor.Tests.DashboardApplication;

/// <summary>
/// App's own registrations build one container, and the view locator knows every page
/// the menu can ask for.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Looks the method up as non-public static on App. The null-forgiving operator means a method
    /// name App does not have fails here with a NullReferenceException rather than a clearer
    /// message.
    /// </summary>
    private static void CallApp(string method, params object[] arguments) =>
        typeof(App).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, arguments);

    /// <summary>App's RegisterTypes and RegisterModules, with the test host's settings in place of jalrenor.json.</summary>
    private static async Task<(DashboardTestHost Host, IServiceCollection Services)> StartAppAsync()
    {
        IServiceCollection registered = null!;
        var host = await DashboardTestHost.StartAsync(services =>
        {
            // Taken before the Clear below drops it. Single throws unless exactly one
            // IConfigProvider descriptor exists, and that descriptor must carry an instance.
            var testConfiguration = services.Single(d => d.ServiceType == typeof(IConfigProvider)).ImplementationInstance!;
            services.Clear();
            CallApp("RegisterTypes", services);
            CallApp("RegisterModules", services);
            // Replace runs after App's registrations so the test instance overrides App's own
            // provider instead of being overridden by it.
            services.Replace(ServiceDescriptor.Singleton(typeof(IConfigProvider), testConfiguration));
            registered = services;
        });
        // registered is set only inside the callback, so it stays null unless StartAsync invoked
        // it.
        return (host, registered);
    }

    [Fact]
    public async Task AppsRegistrations_ResolveEveryServiceThatNeedsNoWindow()
    {
        var (host, services) = await StartAppAsync();
        await using var _ = host;

        // Every constructor can be satisfied, the views' and the transients' included (checked without creating them).
        using (services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true }))
        {
        }

        // The singletons are created; transients are made and set up by their owners.
        var failures = new List<string>();
        // Distinct keeps one check per service type. Open generic definitions cannot be requested
        // directly, so they are filtered out.
        foreach (var serviceType in services.Where(d => d.Lifetime == ServiceLifetime.Singleton).Select(d => d.ServiceType).Distinct()
                     .Where(t => !t.IsGenericTypeDefinition && !typeof(DependencyObject).IsAssignableFrom(t)))
        {
            try
            {
                // Resolves from the host's running provider, not from the provider validated and
                // disposed above.
                host.Services.GetRequiredService(serviceType);
            }
            catch (Exception e)
            {
                // Failures are gathered rather than thrown, so one run names every broken
                // singleton. GetBaseException reports the innermost cause rather than a wrapping
                // exception.
                failures.Add($"{serviceType.Name}: {e.GetBaseException().Message}");
            }
        }

        Assert.Empty(failures);
    }

    [Fact]
    public async Task ViewLocator_KnowsEveryPageTheMenuCanAskFor()
    {
        var (host, _) = await StartAppAsync();
        await using var __ = host;
        var settings = host.Get<IDashboardSettingsService>();
        settings.InitializeWithDefaultSettings(1);
        // Page 1 comes from the defaults, so the menu carries ten dashboard pages.
        for (var page = 2; page <= 10; page++)
        {
            settings.AddDashboard(page, $"Page {page}");
        }

        var menu = await host.Get<INavigationMenuItemsProvider>().MenuItems.FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        var pageNames = menu.SelectMany(g => g.MenuItems).Select(i => i.PageName).ToList();

        CallApp("RegisterViewTypes");
        var resolveType = typeof(LocatorBase).GetMethod("ResolveType", BindingFlags.NonPublic | BindingFlags.Instance)!;
        // The fixed count catches a menu that gains or loses items.
        Assert.Equal(28, pageNames.Count);
        Assert.All(pageNames, name => Assert.Equal(name, ((Type)resolveType.Invoke(ViewLocator.Default, [name])!).Name));
    }
}
