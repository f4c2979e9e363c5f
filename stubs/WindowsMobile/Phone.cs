// Stands in for Microsoft.Wireless.Phone, the phone's dialer. Nothing can be dialled here: the
// call is written to the console and to the stand-ins' log file (/tmp/wm-phone.log, see PhoneLog).
namespace Microsoft.Wireless
{
    public static class Phone
    {
        /// <summary>
        /// Dials number; with prompt the phone asks the user before dialling.
        /// </summary>
        public static void MakeCall(string number, bool prompt)
        {
            StandIns.PhoneLog.Write("call " + number + (prompt ? " (after asking the user)" : ""));
        }
    }
}
