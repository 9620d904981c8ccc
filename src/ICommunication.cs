/*
 * Declares the delegates that pair each args class with an event, and ICommunication, the
 * client-side contract for an MSI session. Connect and DisConnect manage the link, the Send
 * methods put requests out, and the events bring logins, calls and responses back. Every request
 * method takes the MSIUser id as its first argument. Call ids are strings throughout the
 * interface, while CallResponseEventArgs carries an int call id.
 */
using System;

namespace MSIClientLib
{   
    /// <summary>
    /// Used by CommunicationConnect in both interfaces; it carries a plain EventArgs, so no data
    /// comes with the notice.
    /// </summary>
    public delegate void CommunicationConnectEventHander(object sender, EventArgs e);
    public delegate void LoginEventHandler(object sender, LoginEventArgs e);
    public delegate void CallInEventHandler(object sender, CallInEventArgs e);
    public delegate void CallEndEventHandler(object sender, CallEndEventArgs e);

    public delegate void CallEstablishEventHandler(object sender, CallEstablishEventArgs e);
    
    public delegate void CallResponseEventHandler(object sender, CallResponseEventArgs e);
    
    public delegate void SendTurnIVRNodeEventHandler(object sender, SendTurnIVRNodeArgs e);
    
    public delegate void SendTurnIVRPlayEventHandler(object sender, SendTurnIVRPlayArgs e);
    
    public delegate void WaitUserForSendCallEventHandler(object sender, WaitUserForSendCallArgs e);
    public delegate void WaitUserForSendCallBackEventHandler(object sender, WaitUserForSendCallBackArgs e);
    
    public delegate void GetSeatOfficeStateEventHandler(object sender, GetSeatOfficeStateArgs e);

    public delegate void SetMSIStateOutCallRespEventHandler(object sender, SetMSIStateOutCallRespArgs e);

    public delegate void MSITurnToOhterMSIRespEventHandler(object sender, MSITurnToOhterMSIRespArgs e);

    /// <summary>
    /// Unlike its neighbours, this delegate name ends in Hander rather than EventHandler, and
    /// subscribers must use this exact type name.
    /// </summary>
    public delegate void SetCallKeepORCallBackHander(object sender, SetCallKeepORCallBackRespArgs e);

    public delegate void GetCallOutRespEventHandler(object sender, GetCallOutRespArgs e);

    public interface ICommunication
    {
        /// <summary>
        /// The Send methods return nothing, so any reply reaches the client only through the events
        /// declared alongside them.
        /// </summary>
        event LoginEventHandler Logined;
        void SendLogin(int MSIUser, int WorkNo, string WorkPass, int CallType, int bIp, string IPName);

        bool Connect();
        void DisConnect();
        
        event CommunicationConnectEventHander CommunicationConnect;
        
        /// <summary>
        /// Uses the networking library's ProtocolErrorEventHandler rather than a delegate declared
        /// here, so its args type comes from that library.
        /// </summary>
        event NetFrameWork.ProtocolErrorEventHandler CommunicationError;

        event CallInEventHandler CallIn;
        void SendCallInResponse(int MSIUser, string CallId, int Result);
        
        event CallEndEventHandler CallEnd;        
        void SendCallEndRequest(int MSIUser, string CallId);
        
        event CallEstablishEventHandler CallEstablish;
       
        void SendNeedCallRequest(int MSIUser, int ServiceNum);
        
        void SendSetMSIState(int MSIUser, int State);       
        void SendGetSeatOfficeStateReq(int MSIUser);     
        void SendSetMSIStateOutCallReq(int MSIUser, int State);
        void SendCallKeepORCallBack(int MSIUser, string CallId, int State);
        void SendMSITurnToOtherMSIReq(int MSIUser, string CallId, int OtherMsiUser);
        void SendCustomerSuggest(int MSIUser, string CallId,int SuggestId);


        event WaitUserForSendCallEventHandler WaitUserForSendCall;
        event WaitUserForSendCallBackEventHandler WaitUserForSendCallBack;
        
        void SendSetMSIIdle(int MSIUser);
        
        void GetSeatOfficeStateRequest(int MSIUser);
        event GetSeatOfficeStateEventHandler GetSeatOfficeState;
        
        event SetMSIStateOutCallRespEventHandler SetMSIStateOutCallResp;

        event MSITurnToOhterMSIRespEventHandler MSITurnToOhterMSIResp;
        event SetCallKeepORCallBackHander CallKeepORCallBackResp;

        event GetCallOutRespEventHandler GetCallOutResp;
        void SendCallOutRequest(int MSIUser,string CalledPhone,string ViewPhone);
    }
}
