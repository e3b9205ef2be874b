// Stand-in for Outlook's Attachments: keeps the source path of each added attachment.
namespace Microsoft.Office.Interop.Outlook
{
    public class Attachments : List<string>
    {
        public void Add(object source, object type, object position, object displayName)
        {
            Add(source.ToString());
        }
    }
}
