/*
 * Declares the delegate for MSIProtocol.MSIProtocolReceive and its args, which keep a reference to
 * the array of MSIFrame objects from one ProtocolReceived notice.
 */
using System;
using NetFrameWork;
using NormalFrameWork.Net;

namespace MSIClientLib
{
    public delegate void MSIProtocolReceiveEventHandler(object sender, MSIProtocolReceiveEventArgs e);

    public class MSIProtocolReceiveEventArgs : EventArgs 
    {
        protected MSIFrame[] m_Frame;
        public MSIProtocolReceiveEventArgs(MSIFrame[] pFrame)
        {
            m_Frame = pFrame;
        }

        public MSIFrame[] Frame
        {
            get { return m_Frame; }
        }

    }
}
