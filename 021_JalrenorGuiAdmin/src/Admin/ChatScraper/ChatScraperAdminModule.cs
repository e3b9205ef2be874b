using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Admin.ChatScraper.Views;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Admin.ChatScraper;

/// <summary>
/// Registers the views the layout's ChatScraperBrokersPage, ChatScraperMarketsPage, ChatScraperProductsPage,
/// ChatScraperShortcutsPage and ChatScraperMessagesPage host. The toolbar services of the first four
/// (the messages page has none) are registered by the dashboard's common module.
/// </summary>
[ExcludeFromCodeCoverage]
public class ChatScraperAdminModule : Module
{
    protected override void Load(IServiceCollection services)
    {
        base.Load(services);

        // Singletons: a view can have only one parent, its page.
        services.AddSingleton<ChatScraperBrokersView>();
        services.AddSingleton<ChatScraperMarketsView>();
        services.AddSingleton<ChatScraperProductsView>();
        services.AddSingleton<ChatScraperShortcutsView>();
        services.AddSingleton<ChatScraperMessagesView>();
    }
}
