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
                Assert.True(lbConnectRaised);
                lPeer.Accept();

                lSeat.SendLogin(1001, 2001, "pw", 0, 1, "desk 7");
                Assert.Equal("LOGIN 1001 2001 pw 0 1 desk 7#", lPeer.ReadFrame());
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
                Assert.Equal("CALLINRESP 1001 c9 1#", lPeer.ReadFrame());
                lSeat.SendCallEndRequest(1001, "c9");
                Assert.Equal("CALLEND 1001 c9#", lPeer.ReadFrame());
                lSeat.SendNeedCallRequest(1001, 5);
                Assert.Equal("NEEDCALL 1001 5#", lPeer.ReadFrame());
                lSeat.SendSetMSIState(1001, 3);
                Assert.Equal("SETSTATE 1001 3#", lPeer.ReadFrame());
                lSeat.SendSetMSIIdle(1001);
                Assert.Equal("SETIDLE 1001#", lPeer.ReadFrame());
                lSeat.SendGetSeatOfficeStateReq(1001);
                Assert.Equal("GETSEATSTATE 1001#", lPeer.ReadFrame());
                lSeat.GetSeatOfficeStateRequest(1002);
                Assert.Equal("GETSEATSTATE 1002#", lPeer.ReadFrame());
                lSeat.SendSetMSIStateOutCallReq(1001, 2);
                Assert.Equal("SETOUTCALL 1001 2#", lPeer.ReadFrame());
                lSeat.SendCallKeepORCallBack(1001, "c9", 1);
                Assert.Equal("CALLKEEP 1001 c9 1#", lPeer.ReadFrame());
                lSeat.SendMSITurnToOtherMSIReq(1001, "c9", 1002);
                Assert.Equal("TURNMSI 1001 c9 1002#", lPeer.ReadFrame());
                lSeat.SendCustomerSuggest(1001, "c9", 4);
                Assert.Equal("SUGGEST 1001 c9 4#", lPeer.ReadFrame());
                lSeat.SendCallOutRequest(1001, "13900000000", "8001");
                Assert.Equal("CALLOUT 1001 13900000000 8001#", lPeer.ReadFrame());
                lSeat.DisConnect();
            }
        }

        [Fact]
        public void Raises_every_notice()
        {
            using (Peer lPeer = new Peer())
            {
                Communication lSeat = new Communication("127.0.0.1", lPeer.Port);
                BlockingCollection<EventArgs> lEvents = new BlockingCollection<EventArgs>();
                lSeat.CallIn += delegate (object sender, CallInEventArgs e) { lEvents.Add(e); };
                lSeat.CallEnd += delegate (object sender, CallEndEventArgs e) { lEvents.Add(e); };
                lSeat.CallEstablish += delegate (object sender, CallEstablishEventArgs e) { lEvents.Add(e); };
                lSeat.WaitUserForSendCall += delegate (object sender, WaitUserForSendCallArgs e) { lEvents.Add(e); };
                lSeat.WaitUserForSendCallBack += delegate (object sender, WaitUserForSendCallBackArgs e) { lEvents.Add(e); };
                lSeat.GetSeatOfficeState += delegate (object sender, GetSeatOfficeStateArgs e) { lEvents.Add(e); };
                lSeat.SetMSIStateOutCallResp += delegate (object sender, SetMSIStateOutCallRespArgs e) { lEvents.Add(e); };
                lSeat.MSITurnToOhterMSIResp += delegate (object sender, MSITurnToOhterMSIRespArgs e) { lEvents.Add(e); };
                lSeat.CallKeepORCallBackResp += delegate (object sender, SetCallKeepORCallBackRespArgs e) { lEvents.Add(e); };
                lSeat.GetCallOutResp += delegate (object sender, GetCallOutRespArgs e) { lEvents.Add(e); };
                Assert.True(lSeat.Connect());
                lPeer.Accept();

                lPeer.Write("UNKNOWN", "1 2");
                lPeer.Write("CALLIN", "1001 c9 1002 1 8001 13900000000 8000 订单 42 加急");
                CallInEventArgs lCallIn = (CallInEventArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c9", 1002, 1, "8001", "13900000000", "8000", "订单 42 加急" },
                    new object[] { lCallIn.MSIID, lCallIn.CallId, lCallIn.TurnFormMSIId, lCallIn.Type, lCallIn.Called, lCallIn.Caller, lCallIn.FirstCalled, lCallIn.CollData });

                lPeer.Write("CALLEND", "1001 c9 2");
                CallEndEventArgs lCallEnd = (CallEndEventArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c9", 2 }, new object[] { lCallEnd.ID, lCallEnd.CallId, lCallEnd.HandType });

                lPeer.Write("CALLESTABLISH", "1001 c9 1");
                CallEstablishEventArgs lEstablish = (CallEstablishEventArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c9", 1 }, new object[] { lEstablish.ID, lEstablish.CallId, lEstablish.State });

                lPeer.Write("WAITCALL", "1001 3");
                WaitUserForSendCallArgs lWait = (WaitUserForSendCallArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, 3 }, new object[] { lWait.ID, lWait.State });

                lPeer.Write("WAITCALLBACK", "1001 4");
                WaitUserForSendCallBackArgs lWaitBack = (WaitUserForSendCallBackArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, 4 }, new object[] { lWaitBack.ID, lWaitBack.State });

                lPeer.Write("GETSEATSTATE", "1001 2 1001:0 1002:3");
                GetSeatOfficeStateArgs lSeats = (GetSeatOfficeStateArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, 2, "1001:0", "1002:3" }, new object[] { lSeats.ID, lSeats.Count, lSeats.arrayState[0], lSeats.arrayState[1] });
                Assert.Equal(2, lSeats.arrayState.Count);

                lPeer.Write("SETOUTCALL", "1001 2");
                SetMSIStateOutCallRespArgs lOutCall = (SetMSIStateOutCallRespArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, 2 }, new object[] { lOutCall.ID, lOutCall.State });

                lPeer.Write("TURNMSI", "1001 c9 0");
                MSITurnToOhterMSIRespArgs lTurn = (MSITurnToOhterMSIRespArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c9", 0 }, new object[] { lTurn.ID, lTurn.CallId, lTurn.State });

                lPeer.Write("CALLKEEP", "1001 c9 1 0");
                SetCallKeepORCallBackRespArgs lKeep = (SetCallKeepORCallBackRespArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c9", 1, 0 }, new object[] { lKeep.SeatId, lKeep.CallId, lKeep.ReqType, lKeep.Result });

                lPeer.Write("CALLOUT", "1001 c10 1 dialing 139");
                GetCallOutRespArgs lCallOut = (GetCallOutRespArgs)Peer.Take(lEvents);
                Assert.Equal(new object[] { 1001, "c10", 1, "dialing 139" }, new object[] { lCallOut.ID, lCallOut.CallId, lCallOut.State, lCallOut.Reason });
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
                lPeer.CloseClient();
                Assert.NotNull(Peer.Take(lErrors));
            }
        }
    }
}
