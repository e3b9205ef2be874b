/*
 * Returns the Windows clipboard's text through WPF, behind the IClipboardGetTextService interface.
 */
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

[ExcludeFromCodeCoverage]
internal class ClipboardGetTextService : IClipboardGetTextService
{
    public string GetClipboardText()
    {
        return System.Windows.Clipboard.GetText();
    }
}
