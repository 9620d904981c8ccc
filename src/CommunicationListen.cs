namespace MSIClientLib
{
    /// <summary>
    /// The listener client: each method reports one frame to the server, which sends nothing back
    /// (frames in the README).
    /// </summary>
    public class CommunicationListen : CommunicationBase, ICommunicationListen
    {
        public CommunicationListen(string pstrServerIP, int pServerPort) : base(pstrServerIP, pServerPort) { }

        public void SendLogin(int WorkNo)
        {
            SendFrame("LISTENLOGIN", WorkNo);
        }

        public void ReportCallIn(int WorkNo, string Call, string Called)
        {
            SendFrame("REPORTCALLIN", WorkNo, Call, Called);
        }

        public void ReportCallConnected(int WorkNo)
        {
            SendFrame("REPORTCONNECTED", WorkNo);
        }

        public void ReportCallEnd(int WorkNo)
        {
            SendFrame("REPORTCALLEND", WorkNo);
        }

        public void ReportLogOut(int WorkNo)
        {
            SendFrame("REPORTLOGOUT", WorkNo);
        }
    }
}
