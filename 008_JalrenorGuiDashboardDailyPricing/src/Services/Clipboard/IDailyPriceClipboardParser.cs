/*
 * Contract that turns a clipboard text string into a list of nullable decimal prices.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

public interface IDailyPriceClipboardParser
{
    List<decimal?> GetPricesFromClipboardText(string clipboard);
}
