/*
 * Contract that tries to update prices from the clipboard for one selected row and reports success
 * as a boolean.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

public interface IDailyPriceGridClipboardService
{
    bool TryUpdatePricesFromClipboard(DailyPriceRowViewModel selectedRow);
}
