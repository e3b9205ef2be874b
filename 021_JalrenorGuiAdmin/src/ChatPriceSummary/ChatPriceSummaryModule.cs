using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.ChatPriceSummary.Views;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.ChatPriceSummary;

/// <summary>
/// Registers the view the layout's ChatScraperPriceSummaryPage hosts. The toolbar service of
/// this page is registered by the dashboard's common module.
/// </summary>
[ExcludeFromCodeCoverage]
public class ChatPriceSummaryModule : Module
{
    protected override void Load(IServiceCollection services)
    {
        base.Load(services);

        // Singletons: a view can have only one parent, its page.
        services.AddSingleton<ChatPriceSummaryView>();
    }
}
