using System.Windows;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

/// <summary>
/// Helper service to get text from the WPF clipboard
/// </summary>
public interface IClipboardGetTextService
{
    /// <summary>
    /// Returns raw text only. Turning it into prices is the job of IDailyPriceClipboardParser.
    /// </summary>
    string GetClipboardText();
}
