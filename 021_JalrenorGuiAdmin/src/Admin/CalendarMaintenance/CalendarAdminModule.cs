using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Admin.CalendarMaintenance.Views;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Admin.CalendarMaintenance;

/// <summary>
/// Registers the view the layout's CalendarAdminPage hosts. The toolbar service of
/// this page is registered by the dashboard's common module.
/// </summary>
[ExcludeFromCodeCoverage]
public class CalendarAdminModule : Module
{
    protected override void Load(IServiceCollection services)
    {
        base.Load(services);

        // Singletons: a view can have only one parent, its page.
        services.AddSingleton<CalendarAdminView>();
    }
}
