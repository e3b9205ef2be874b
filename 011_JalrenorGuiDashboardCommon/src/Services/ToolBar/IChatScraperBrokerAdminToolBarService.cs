/*
 * Separate IAdminUpdateToolBarServiceBase type for the chat scraper broker admin toolbar, resolved
 * individually.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public interface IChatScraperBrokerAdminToolBarService : IAdminUpdateToolBarServiceBase;
