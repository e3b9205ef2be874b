namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

using System.Collections.Generic;

/// <summary>
/// Defines the <see cref="IClipboardService" />.
/// </summary>
public interface IClipboardService
{
    /// <summary>
    /// The GetPricesFromClipboard.
    /// </summary>
    /// <returns>The <see cref="List{decimal}"/>.</returns>
    List<decimal> GetPricesFromClipboard();

    /// <summary>
    /// The CopyPricesToClipboard.
    /// </summary>
    /// <param name="prices">The prices<see cref="IList{IList{Nullable{decimal}}}"/>.</param>
    void CopyPricesToClipboard(IList<IList<decimal?>> prices);
}
