// Stand-in for Outlook's Application: creates mail items and remembers them; nothing is sent.
namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        public static List<MailItem> CreatedItems { get; } = new List<MailItem>();

        public object CreateItem(OlItemType itemType)
        {
            var item = new MailItem();
            lock (CreatedItems)
            {
                CreatedItems.Add(item);
            }
            return item;
        }
    }
}
