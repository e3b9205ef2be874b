/*
 * Separate IAdminUpdateToolBarServiceBase type for the chat scraper product admin toolbar,
 * resolved individually.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public interface IChatScraperProductAdminToolBarService : IAdminUpdateToolBarServiceBase;
