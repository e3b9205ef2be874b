/*
 * Reads prices from and writes prices to the Windows clipboard, handing all text conversion to the
 * injected parser.
 */
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.PriceGrid.Services.Clipboard
{
    [ExcludeFromCodeCoverage]
    internal class ClipboardService : IClipboardService
    {
        private readonly IClipboardParser _clipboardParser;

        public ClipboardService(IClipboardParser clipboardParser)
        {
            _clipboardParser = clipboardParser;
        }

		public List<decimal>? GetPricesFromClipboard()
		{
			var clipboardText = System.Windows.Clipboard.GetText();
            // Missing or empty clipboard text gives null. This is distinct from the parser's empty
            // list, which means the text was there but could not be parsed.
            if (!string.IsNullOrEmpty(clipboardText))
            {
                return _clipboardParser.GetPricesFromText(clipboardText);
            }
            return null;
		}

		public void CopyPricesToClipboard(IList<IList<decimal?>> prices)
        {
            var clipboardText = _clipboardParser.GetClipboardTextFromPrices(prices);
            System.Windows.Clipboard.SetDataObject(clipboardText);
        }
	}
}
