using System;
using System.Collections.Concurrent;
using NetFrameWork;
using Xunit;

namespace MSIClientLib.Tests
{
    public class CommunicationTests
    {
        [Fact]
        public void Logs_in()
        {
            using (Peer lPeer = new Peer())
            {
                Communication lSeat = new Communication("127.0.0.1", lPeer.Port);
                bool lbConnectRaised = false;
                lSeat.CommunicationConnect += delegate (object sender, EventArgs e) { lbConnectRaised = true; };
                BlockingCollection<LoginEventArgs> lLogins = new BlockingCollection<LoginEventArgs>();
                lSeat.Logined += delegate (object sender, LoginEventArgs e) { lLogins.Add(e); };
                Assert.True(lSeat.Connect());
                // CommunicationConnect is raised inside Connect after a successful open, so the
                // flag is already set here.
                Assert.True(lbConnectRaised);
                lPeer.Accept();

                // "desk 7" keeps its space on the wire, since fields are joined unescaped.
                lSeat.SendLogin(1001, 2001, "pw", 0, 1, "desk 7");
                Assert.Equal("LOGIN 1001 2001 pw 0 1 desk 7#", lPeer.ReadFrame());
                // The reply body "1001 1" must come back as ID 1001 and Result 1.
                lPeer.Write("LOGIN", "1001 1");
                LoginEventArgs lLogin = Peer.Take(lLogins);
                Assert.Equal(1001, lLogin.ID);
                Assert.Equal(1, lLogin.Result);
                lSeat.DisConnect();
            }
        }

        [Fact]
        public void Sends_every_request()
        {
            using (Peer lPeer = new Peer())
            {
                Communication lSeat = new Communication("127.0.0.1", lPeer.Port);
                Assert.True(lSeat.Connect());
                lPeer.Accept();
                lSeat.SendCallInResponse(1001, "c9", 1);
                lSeat.SendCallEndRequest(1001, "c9");
                lSeat.SendNeedCallRequest(1001, 5);
                lSeat.SendSetMSIState(1001, 3);
                lSeat.SendSetMSIIdle(1001);
                lSeat.SendGetSeatOfficeStateReq(1001);
                // GetSeatOfficeStateRequest sends the same frame as SendGetSeatOfficeStateReq, so
                // only the seat number tells their frames apart.
                lSeat.GetSeatOfficeStateRequest(1002);
                lSeat.SendSetMSIStateOutCallReq(1001, 2);
                lSeat.SendCallKeepORCallBack(1001, "c9", 1);
                lSeat.SendMSITurnToOtherMSIReq(1001, "c9", 1002);
                lSeat.SendCustomerSuggest(1001, "c9", 4);
                lSeat.SendCallOutRequest(1001, "13900000000", "8001");
                // Twelve calls give twelve frames, compared in the order sent.
                foreach (string lExpected in new string[] { "CALLINRESP 1001 c9 1#", "CALLEND 1001 c9#", "NEEDCALL 1001 5#",
                    "SETSTATE 1001 3#", "SETIDLE 1001#", "GETSEATSTATE 1001#", "GETSEATSTATE 1002#", "SETOUTCALL 1001 2#",
                    "CALLKEEP 1001 c9 1#", "TURNMSI 1001 c9 1002#", "SUGGEST 1001 c9 4#", "CALLOUT 1001 13900000000 8001#" })
                {
                    Assert.Equal(lExpected, lPeer.ReadFrame());
                }
                lSeat.DisConnect();
            }
        }

        [Fact]
        public void Raises_every_notice()
        {
            using (Peer lPeer = new Peer())
            {
                Communication lSeat = new Communication("127.0.0.1", lPeer.Port);
                BlockingCollection<string> lEvents = new BlockingCollection<string>();
                // Joins the event's properties with | so that one string per event can be compared
                // with the third column of lCases.
                lSeat.CallIn += (s, e) => lEvents.Add(String.Join("|", "CallIn", e.MSIID, e.CallId, e.TurnFormMSIId, e.Type, e.Called, e.Caller, e.FirstCalled, e.CollData));
                lSeat.CallEnd += (s, e) => lEvents.Add(String.Join("|", "CallEnd", e.ID, e.CallId, e.HandType));
                lSeat.CallEstablish += (s, e) => lEvents.Add(String.Join("|", "CallEstablish", e.ID, e.CallId, e.State));
                lSeat.WaitUserForSendCall += (s, e) => lEvents.Add(String.Join("|", "WaitUserForSendCall", e.ID, e.State));
                lSeat.WaitUserForSendCallBack += (s, e) => lEvents.Add(String.Join("|", "WaitUserForSendCallBack", e.ID, e.State));
                lSeat.GetSeatOfficeState += (s, e) => lEvents.Add(String.Join("|", "GetSeatOfficeState", e.ID, e.Count, String.Join(",", e.arrayState.ToArray())));
                lSeat.SetMSIStateOutCallResp += (s, e) => lEvents.Add(String.Join("|", "SetMSIStateOutCallResp", e.ID, e.State));
                lSeat.MSITurnToOhterMSIResp += (s, e) => lEvents.Add(String.Join("|", "MSITurnToOhterMSIResp", e.ID, e.CallId, e.State));
                lSeat.CallKeepORCallBackResp += (s, e) => lEvents.Add(String.Join("|", "CallKeepORCallBackResp", e.SeatId, e.CallId, e.ReqType, e.Result));
                lSeat.GetCallOutResp += (s, e) => lEvents.Add(String.Join("|", "GetCallOutResp", e.ID, e.CallId, e.State, e.Reason));
                Assert.True(lSeat.Connect());
                lPeer.Accept();

                // Written first: it matches no case in the receive switch, so the first event
                // taken below must still be the CALLIN one.
                lPeer.Write("UNKNOWN", "1 2");
                // Each row holds a frame code, its body and the expected joined event. The CALLIN
                // and CALLOUT rows end in text with spaces that must stay whole.
                string[,] lCases = {
                    { "CALLIN", "1001 c9 1002 1 8001 13900000000 8000 订单 42 加急", "CallIn|1001|c9|1002|1|8001|13900000000|8000|订单 42 加急" },
                    { "CALLEND", "1001 c9 2", "CallEnd|1001|c9|2" },
                    { "CALLESTABLISH", "1001 c9 1", "CallEstablish|1001|c9|1" },
                    { "WAITCALL", "1001 3", "WaitUserForSendCall|1001|3" },
                    { "WAITCALLBACK", "1001 4", "WaitUserForSendCallBack|1001|4" },
                    { "GETSEATSTATE", "1001 2 1001:0 1002:3", "GetSeatOfficeState|1001|2|1001:0,1002:3" },
                    { "SETOUTCALL", "1001 2", "SetMSIStateOutCallResp|1001|2" },
                    { "TURNMSI", "1001 c9 0", "MSITurnToOhterMSIResp|1001|c9|0" },
                    { "CALLKEEP", "1001 c9 1 0", "CallKeepORCallBackResp|1001|c9|1|0" },
                    { "CALLOUT", "1001 c10 1 dialing 139", "GetCallOutResp|1001|c10|1|dialing 139" } };
                // Each frame is written and its event taken before the next one, so every event is
                // matched to its own row.
                for (int i = 0; i < lCases.GetLength(0); i++)
                {
                    lPeer.Write(lCases[i, 0], lCases[i, 1]);
                    Assert.Equal(lCases[i, 2], Peer.Take(lEvents));
                }
                lSeat.DisConnect();
            }
        }

        [Fact]
        public void Raises_a_closed_link_as_CommunicationError()
        {
            using (Peer lPeer = new Peer())
            {
                Communication lSeat = new Communication("127.0.0.1", lPeer.Port);
                BlockingCollection<ProtocolErrorEventArgs> lErrors = new BlockingCollection<ProtocolErrorEventArgs>();
                lSeat.CommunicationError += delegate (object sender, ProtocolErrorEventArgs e) { lErrors.Add(e); };
                Assert.True(lSeat.Connect());
                lPeer.Accept();
                // Closing the peer's side ends the client's link, and the protocol's error reaches
                // CommunicationError. Only its arrival is checked, not the reason, and no
                // DisConnect follows because the link is already gone.
                lPeer.CloseClient();
                Assert.NotNull(Peer.Take(lErrors));
            }
        }
    }
}
