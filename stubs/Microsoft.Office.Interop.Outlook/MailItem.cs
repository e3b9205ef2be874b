// Stand-in for Outlook's MailItem: keeps what the code sets; Display only marks the draft as shown.
namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        public string Subject { get; set; }
        public string To { get; set; }
        public string Body { get; set; }
        public OlImportance Importance { get; set; } = OlImportance.olImportanceNormal;
        public Attachments Attachments { get; } = new Attachments();
        public bool Sent => false;
        public bool Displayed { get; private set; }

        public void Display(object modal)
        {
            Displayed = true;
        }
    }
}
