// Stands in for Microsoft.WindowsMobile.PocketOutlook.MessagingApplication, the phone's messaging
// program. There is no compose form here: what it was asked to show is written to the console and
// to the stand-ins' log file (/tmp/wm-phone.log, see PhoneLog), and nothing is sent.
namespace Microsoft.WindowsMobile.PocketOutlook
{
    public static class MessagingApplication
    {
        /// <summary>
        /// Opens the compose form filled with the message, for the user to edit and send.
        /// </summary>
        public static void DisplayComposeForm(SmsMessage message)
        {
            global::StandIns.PhoneLog.Write("SMS compose form to " + message.To + ": \"" + message.Body + "\"");
        }
    }
}
