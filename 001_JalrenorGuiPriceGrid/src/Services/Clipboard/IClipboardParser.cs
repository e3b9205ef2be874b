namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

using System.Collections.Generic;

/// <summary>
/// Defines the <see cref="IClipboardParser" />.
/// </summary>
public interface IClipboardParser
{
    /// <summary>
    /// The GetPricesFromText.
    /// </summary>
    /// <param name="clipboard">The clipboard<see cref="string"/>.</param>
    /// <returns>The <see cref="List{decimal}"/>.</returns>
    List<decimal> GetPricesFromText(string clipboard);

    /// <summary>
    /// The GetClipboardTextFromPrices.
    /// </summary>
    /// <param name="prices">The prices<see cref="IList{IList{Nullable{decimal}}}"/>.</param>
    /// <returns>The <see cref="string"/>.</returns>
    string GetClipboardTextFromPrices(IList<IList<decimal?>> prices);
}
