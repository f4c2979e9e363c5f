// Stands in for Microsoft.WindowsMobile.PocketOutlook.SmsMessage, a text message of Pocket Outlook.
namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class SmsMessage
    {
        private string to;
        private string body;

        public SmsMessage(string to, string body)
        {
            this.to = to;
            this.body = body;
        }

        public string To
        {
            get { return to; }
        }

        public string Body
        {
            get { return body; }
        }
    }
}
