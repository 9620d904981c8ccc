/*
 * Adapts the networking library's Protocol to MSI frames. Connect installs MSIFrame's parser on
 * the session and subscribes to the base receive event. Each batch of parsed frames is cast back
 * to MSIFrame and raised again as MSIProtocolReceive. SendFrame encodes one frame and sends it,
 * and DisConnect drops all MSIProtocolReceive subscribers, so listeners must subscribe again after
 * a reconnect.
 */
using System;
using NetFrameWork;
using NormalFrameWork.Net;
using NormalFrameWork.Print;

namespace MSIClientLib
{
    public class MSIProtocol : Protocol
    {
        //事件委托
        public event MSIProtocolReceiveEventHandler MSIProtocolReceive;

        //构造
        public MSIProtocol(string pstrServerIP, int pServerPort) : base(pstrServerIP, pServerPort) { }
        public MSIProtocol(string pstrServerIP, int pServerPort, int pIdleTimerOut) : base(pstrServerIP, pServerPort, pIdleTimerOut) { }
        public MSIProtocol(string pstrServerIP, int pServerPort, int pIdleTimerOut, bool pbReconnected) : base(pstrServerIP, pServerPort, pIdleTimerOut, pbReconnected) { }
                
        //方法
        public void InvokeMSIProtocolReceiveEventHandler(object sender, MSIProtocolReceiveEventArgs e)
        {           
            // A local copy: DisConnect may clear the event on another thread.
            MSIProtocolReceiveEventHandler lHandler = MSIProtocolReceive;
            if (lHandler != null)
            {
                lHandler(sender, e);
            }
        }

        public override bool Connect()
        {                        
            try
            {
                MSIFrame lParser = new MSIFrame();
               
                // The handler and the parser of an earlier Connect are replaced, not added to, so
                // each message is parsed and delivered once.
                base.ProtocolReceived -= new ProtocolReceivedEventHandler(MSIProtocol_ProtocolReceived);
                base.ProtocolReceived += new ProtocolReceivedEventHandler(MSIProtocol_ProtocolReceived); 
                // From here on, every frame the session parses is an MSIFrame, which lets
                // MSIProtocol_ProtocolReceived cast each one without checking.
                Session.DelegatePraseToFrame = lParser.PraseToFrame;
                return base.Connect();
            }
            catch (Exception ee)
            {
                throw ;
            }           
        }
        
        public override void DisConnect()
        {
            base.DisConnect();
            // Clears all subscribers, so after a later Connect, received frames reach no one until
            // handlers are added again.
            MSIProtocolReceive = null;
        }

        public void MSIProtocol_ProtocolReceived(object sender, ProtocolMessageReceiveEventArgs e)
        {
            //将基类FRAME列表转化成MSIFRAME列表
            MSIFrame[] lMsiFrame = new MSIFrame[e.Frame.Length];
            for (int i = 0; i < e.Frame.Length; i++)
            {
                // Holds only because Connect installed MSIFrame's parser; a frame of any other
                // type would throw InvalidCastException here.
                lMsiFrame[i] = (MSIFrame)e.Frame[i];
            }

            MSIProtocolReceiveEventArgs lMSIProtocolReceiveEventArgs = new MSIProtocolReceiveEventArgs(lMsiFrame);
            InvokeMSIProtocolReceiveEventHandler(this, lMSIProtocolReceiveEventArgs);
        }

        public void SendFrame(MSIFrame pMSIFrame)
        {
            try
            {
                base.SendData(pMSIFrame.FrameToBytes());
            }
            catch (SessionException e)
            {
                // Session failures are raised again as ProtocalException, which carries only the
                // original message.
                throw new ProtocalException(e.Message);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
