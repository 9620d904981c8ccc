/*
 * Seat-side client of the MSI server. Each request method hands its code and fields to SendFrame,
 * which joins the fields with single spaces into one frame body. Incoming frames reach
 * MSIProtocol_MSIProtocolReceive, which Connect attaches to m_MSIProtocol before opening the link.
 * That handler switches on each frame's head code, splits the body into fields and raises the
 * matching event with those fields parsed. No event is raised before Connect, and an event with no
 * subscriber is skipped.
 */
using System;
using System.Collections;

namespace MSIClientLib
{
    /// <summary>
    /// The seat client: each Send method puts one frame on the wire, and each frame the server
    /// sends is raised as the event its code names (frames in the README).
    /// </summary>
    public class Communication : CommunicationBase, ICommunication
    {
        public event LoginEventHandler Logined;
        public event CallInEventHandler CallIn;
        public event CallEndEventHandler CallEnd;
        public event CallEstablishEventHandler CallEstablish;
        public event WaitUserForSendCallEventHandler WaitUserForSendCall;
        public event WaitUserForSendCallBackEventHandler WaitUserForSendCallBack;
        public event GetSeatOfficeStateEventHandler GetSeatOfficeState;
        public event SetMSIStateOutCallRespEventHandler SetMSIStateOutCallResp;
        public event MSITurnToOhterMSIRespEventHandler MSITurnToOhterMSIResp;
        public event SetCallKeepORCallBackHander CallKeepORCallBackResp;
        public event GetCallOutRespEventHandler GetCallOutResp;

        public Communication(string pstrServerIP, int pServerPort) : base(pstrServerIP, pServerPort) { }

        /// <summary>
        /// MSIProtocol.DisConnect drops every receive subscriber, so each Connect subscribes again.
        /// </summary>
        public override bool Connect()
        {
            // Attached before base.Connect opens the link, so frames the server sends at once
            // already find a handler.
            m_MSIProtocol.MSIProtocolReceive += new MSIProtocolReceiveEventHandler(MSIProtocol_MSIProtocolReceive);
            return base.Connect();
        }

        public void SendLogin(int MSIUser, int WorkNo, string WorkPass, int CallType, int bIp, string IPName)
        {
            // Fields are joined unescaped, so IPName may hold spaces: (1001, 2001, "pw", 0, 1,
            // "desk 7") goes out as the body "1001 2001 pw 0 1 desk 7".
            SendFrame("LOGIN", MSIUser, WorkNo, WorkPass, CallType, bIp, IPName);
        }

        public void SendCallInResponse(int MSIUser, string CallId, int Result)
        {
            SendFrame("CALLINRESP", MSIUser, CallId, Result);
        }

        public void SendCallEndRequest(int MSIUser, string CallId)
        {
            SendFrame("CALLEND", MSIUser, CallId);
        }

        public void SendNeedCallRequest(int MSIUser, int ServiceNum)
        {
            SendFrame("NEEDCALL", MSIUser, ServiceNum);
        }

        public void SendSetMSIState(int MSIUser, int State)
        {
            SendFrame("SETSTATE", MSIUser, State);
        }

        public void SendSetMSIIdle(int MSIUser)
        {
            SendFrame("SETIDLE", MSIUser);
        }

        public void SendGetSeatOfficeStateReq(int MSIUser)
        {
            SendFrame("GETSEATSTATE", MSIUser);
        }

        /// <summary>
        /// Sends the same GETSEATSTATE frame as SendGetSeatOfficeStateReq.
        /// </summary>
        public void GetSeatOfficeStateRequest(int MSIUser)
        {
            SendGetSeatOfficeStateReq(MSIUser);
        }

        public void SendSetMSIStateOutCallReq(int MSIUser, int State)
        {
            SendFrame("SETOUTCALL", MSIUser, State);
        }

        public void SendCallKeepORCallBack(int MSIUser, string CallId, int State)
        {
            SendFrame("CALLKEEP", MSIUser, CallId, State);
        }

        public void SendMSITurnToOtherMSIReq(int MSIUser, string CallId, int OtherMsiUser)
        {
            SendFrame("TURNMSI", MSIUser, CallId, OtherMsiUser);
        }

        public void SendCustomerSuggest(int MSIUser, string CallId, int SuggestId)
        {
            SendFrame("SUGGEST", MSIUser, CallId, SuggestId);
        }

        public void SendCallOutRequest(int MSIUser, string CalledPhone, string ViewPhone)
        {
            SendFrame("CALLOUT", MSIUser, CalledPhone, ViewPhone);
        }

        /// <summary>
        /// Fields are split by one space; in CALLIN and CALLOUT the last field is the rest of the
        /// body. A code not named here is passed over.
        /// </summary>
        public void MSIProtocol_MSIProtocolReceive(object sender, MSIProtocolReceiveEventArgs e)
        {
            char[] lSpace = { ' ' };
            // One receive can carry several frames, and they are handled in order. An exception
            // from int.Parse or from a missing field leaves this call before the frames after it
            // are handled.
            foreach (MSIFrame lFrame in e.Frame)
            {
                string lstrBody = lFrame.QMFrameBody.strFrameBody;
                // Splitting on a single space keeps empty fields, so two spaces in a row give an
                // empty string where a number or id is expected.
                string[] lFields = lstrBody.Split(lSpace);
                switch (lFrame.QMFrameHead.FrameTypeCode)
                {
                    case "LOGIN":
                        // Body "1001 1" gives LoginEventArgs with ID 1001 and Result 1.
                        if (Logined != null) Logined(this, new LoginEventArgs(int.Parse(lFields[0]), int.Parse(lFields[1])));
                        break;
                    case "CALLIN":
                        // Split into at most eight fields, so the last keeps its spaces: "1001 c9
                        // 1002 1 8001 13900000000 8000 订单 42 加急" gives "订单 42 加急" as the call
                        // data. With only seven fields the call data is String.Empty, and fewer
                        // than seven throw.
                        lFields = lstrBody.Split(lSpace, 8);
                        if (CallIn != null) CallIn(this, new CallInEventArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2]), int.Parse(lFields[3]), lFields[4], lFields[5], lFields[6], lFields.Length > 7 ? lFields[7] : String.Empty));
                        break;
                    case "CALLEND":
                        if (CallEnd != null) CallEnd(this, new CallEndEventArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2])));
                        break;
                    case "CALLESTABLISH":
                        if (CallEstablish != null) CallEstablish(this, new CallEstablishEventArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2])));
                        break;
                    case "WAITCALL":
                        if (WaitUserForSendCall != null) WaitUserForSendCall(this, new WaitUserForSendCallArgs(int.Parse(lFields[0]), int.Parse(lFields[1])));
                        break;
                    case "WAITCALLBACK":
                        if (WaitUserForSendCallBack != null) WaitUserForSendCallBack(this, new WaitUserForSendCallBackArgs(int.Parse(lFields[0]), int.Parse(lFields[1])));
                        break;
                    case "GETSEATSTATE":
                        // The first two fields are the seat and a count, and every field after
                        // them goes into the ArrayList: "1001 2 1001:0 1002:3" gives 1001, 2 and
                        // [1001:0, 1002:3]. The count is taken as sent, not from the list length.
                        if (GetSeatOfficeState != null) GetSeatOfficeState(this, new GetSeatOfficeStateArgs(int.Parse(lFields[0]), int.Parse(lFields[1]), new ArrayList(lFields).GetRange(2, lFields.Length - 2)));
                        break;
                    case "SETOUTCALL":
                        if (SetMSIStateOutCallResp != null) SetMSIStateOutCallResp(this, new SetMSIStateOutCallRespArgs(int.Parse(lFields[0]), int.Parse(lFields[1])));
                        break;
                    case "TURNMSI":
                        if (MSITurnToOhterMSIResp != null) MSITurnToOhterMSIResp(this, new MSITurnToOhterMSIRespArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2])));
                        break;
                    case "CALLKEEP":
                        // Four fields: seat, call id, request type and result, as in "1001 c9 1
                        // 0".
                        if (CallKeepORCallBackResp != null) CallKeepORCallBackResp(this, new SetCallKeepORCallBackRespArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2]), int.Parse(lFields[3])));
                        break;
                    case "CALLOUT":
                        // Split into at most four fields, so "1001 c10 1 dialing 139" keeps
                        // "dialing 139" whole as the fourth. With three fields the fourth is
                        // String.Empty.
                        lFields = lstrBody.Split(lSpace, 4);
                        if (GetCallOutResp != null) GetCallOutResp(this, new GetCallOutRespArgs(int.Parse(lFields[0]), lFields[1], int.Parse(lFields[2]), lFields.Length > 3 ? lFields[3] : String.Empty));
                        break;
                }
            }
        }
    }
}
