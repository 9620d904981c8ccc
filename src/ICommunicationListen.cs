/*
 * A smaller contract keyed by WorkNo rather than MSIUser. Besides connecting and logging in, it
 * reports call arrival, connection, end and logout, and it shares its connection event types with
 * ICommunication.
 */
namespace MSIClientLib
{
    public interface ICommunicationListen   
    {
        void SendLogin(int WorkNo);

        bool Connect();
        void DisConnect();
        
        event CommunicationConnectEventHander CommunicationConnect;
        event NetFrameWork.ProtocolErrorEventHandler CommunicationError;
               

        void ReportCallIn(int WorkNo, string Call, string Called);
        void ReportCallConnected(int WorkNo);
        void ReportCallEnd(int WorkNo);
        
        void ReportLogOut(int WorkNo);
    }
}
