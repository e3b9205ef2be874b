using System;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;

internal class DailyPriceClipboardParser : IDailyPriceClipboardParser
{
    public List<decimal?> GetPricesFromClipboardText(string clipboard)
    {
        // Only one trailing CRLF is dropped, so a copied column's final line break adds no extra
        // null. "1\r\n\r\n" still gives [1, null].
        var clipboardText = clipboard.EndsWith("\r\n")
            ? clipboard.Remove(clipboard.LastIndexOf("\r\n", StringComparison.CurrentCulture))
            : clipboard;
        var lines = clipboardText.Split(["\r\n"], StringSplitOptions.None); // use StringSplitOptions.None explicitly

        var priceValues = new List<decimal?>();

        foreach (var line in lines)
        {
            // Trim the line of any whitespace
            var singleLinePrice = line.Trim();

            // Check if the trimmed line is empty
            if (string.IsNullOrEmpty(singleLinePrice))
            {
                // Add null to the list if the line is empty
                priceValues.Add(null);
                continue;
            }

            // Parses with the current culture and throws on non-numeric text. The caller catches
            // the exception.
            var value = decimal.Parse(singleLinePrice);

            // Add the parsed value to the list
            priceValues.Add(value);
        }

        return priceValues;
    }
}
