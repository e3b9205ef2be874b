/*
 * Converts between clipboard text and prices. Reading expects one decimal per line. Writing turns
 * a list of nullable-price lists into tab-separated text, transposed so that each inner list
 * becomes a column.
 */
using System.Text;

namespace Jalrenor.Gui.PriceGrid.Services.Clipboard
{
    internal class ClipboardParser : IClipboardParser
    {
        public List<decimal> GetPricesFromText(string clipboard)
        {
            clipboard = clipboard.Replace("\r", ""); // remove carriage return chars
            // Dropping one trailing newline keeps Split from producing an empty last entry, which
            // would fail TryParse and empty the whole result; "1.5\n2\n" becomes "1.5\n2" and then
            // ["1.5", "2"].
            clipboard = clipboard.EndsWith("\n") ? clipboard.Remove(clipboard.LastIndexOf("\n", StringComparison.CurrentCulture)) : clipboard;
            var values = clipboard.Split(new[] { "\n" }, StringSplitOptions.None);

            var prices = new List<decimal>();
            foreach (var value in values)
            {
                if (decimal.TryParse(value, out var price))
                {
                    prices.Add(price);
                }
                else
                {
                    // One unparsable line, including a blank line in the middle, makes the whole
                    // result an empty list rather than a partial one.
                    return new List<decimal>(); // return none to be safe
                }
            }

            return prices;
        }

        public string GetClipboardTextFromPrices(IList<IList<decimal?>> prices)
        {
            var stringBuilder = new StringBuilder();
            // prices must be non-empty, or prices[0] throws; the first inner list fixes how many
            // output lines there are. For [[1,2],[3,4]] the output is "1\t3" then "2\t4".
            var columnCount = prices[0].Count;
            var rowCount = prices.Count - 1;
            for (int i = 0; i < columnCount; i++)
            {
                for (int j = 0; j <= rowCount; j++)
                {
                    var price = prices[j];
                    // An inner list shorter than the first adds nothing to that line, not even its
                    // tab. A null price appends nothing but still gets its tab.
                    if (price.Count > i)
                    {
                        stringBuilder.Append(price[i]?.ToString());
                        if (j != rowCount)
                        {
                            stringBuilder.Append('\t');
                        }
                    }
                }
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
    }
}
