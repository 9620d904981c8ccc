/*
 * Checks that a connected listener client raises CommunicationConnect before Connect returns. It
 * also checks that each report goes on the wire as its code, the fields joined by spaces and a
 * closing #, in the order sent.
 */
using Xunit;

namespace MSIClientLib.Tests
{
    public class CommunicationListenTests
    {
        [Fact]
        public void Reports_a_work_numbers_calls()
        {
            using (Peer lPeer = new Peer())
            {
                CommunicationListen lListen = new CommunicationListen("127.0.0.1", lPeer.Port);
                bool lbConnectRaised = false;
                lListen.CommunicationConnect += (s, e) => lbConnectRaised = true;
                Assert.True(lListen.Connect());
                Assert.True(lbConnectRaised);
                lPeer.Accept();
                lListen.SendLogin(2001);
                lListen.ReportCallIn(2001, "13900000000", "8001");
                lListen.ReportCallConnected(2001);
                lListen.ReportCallEnd(2001);
                lListen.ReportLogOut(2001);
                // Frames are read in the order the calls were made, and this one test covers all
                // five report methods.
                foreach (string lExpected in new string[] { "LISTENLOGIN 2001#", "REPORTCALLIN 2001 13900000000 8001#",
                    "REPORTCONNECTED 2001#", "REPORTCALLEND 2001#", "REPORTLOGOUT 2001#" })
                {
                    Assert.Equal(lExpected, lPeer.ReadFrame());
                }
                lListen.DisConnect();
            }
        }
    }
}
