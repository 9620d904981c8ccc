using System;
using NetFrameWork;

namespace MSIClientLib
{
    /// <summary>
    /// What the seat and the listener clients share: the MSIProtocol they talk through, connecting,
    /// the protocol's errors raised on, and sending one frame whose body is its fields joined by one
    /// space.
    /// </summary>
    public class CommunicationBase
    {
        protected MSIProtocol m_MSIProtocol;

        public event CommunicationConnectEventHander CommunicationConnect;
        public event ProtocolErrorEventHandler CommunicationError;

        public CommunicationBase(string pstrServerIP, int pServerPort)
        {
            m_MSIProtocol = new MSIProtocol(pstrServerIP, pServerPort);
            m_MSIProtocol.ProtocolError += new ProtocolErrorEventHandler(MSIProtocol_ProtocolError);
        }

        /// <summary>
        /// A failed connect is disconnected, so that the receive handler that Communication.Connect
        /// attached is dropped before the next try attaches it again.
        /// </summary>
        public virtual bool Connect()
        {
            bool lbool = m_MSIProtocol.Connect();
            if (!lbool)
            {
                m_MSIProtocol.DisConnect();
            }
            else if (CommunicationConnect != null)
            {
                CommunicationConnect(this, EventArgs.Empty);
            }
            return lbool;
        }

        public void DisConnect()
        {
            m_MSIProtocol.DisConnect();
        }

        public void MSIProtocol_ProtocolError(object sender, ProtocolErrorEventArgs e)
        {
            if (CommunicationError != null) CommunicationError(this, e);
        }

        protected void SendFrame(string pstrCode, params object[] pFields)
        {
            MSIFrame lFrame = new MSIFrame(new MSIFrame.MSIFrameHead(pstrCode), new MSIFrame.MSIFrameBody(String.Join(" ", pFields)), new MSIFrame.MSIFrameTail());
            m_MSIProtocol.SendFrame(lFrame);
        }
    }
}
