// Stands in for the maker's framework (NormalFrameWork.Net): a TCP client on System.Net.Sockets,
// with only the members that MSIClientLib calls, written from those callers.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using NetFrameWork;

namespace NormalFrameWork.Net
{
    public delegate bool PraseToFrameHandler(byte[] Buffer, int pLength, int pStart, out Frame[] pFrame, out int FrameBytes);

    public delegate void ProtocolReceivedEventHandler(object sender, ProtocolMessageReceiveEventArgs e);

    public class ProtocolMessageReceiveEventArgs : EventArgs
    {
        protected Frame[] m_Frame;

        public ProtocolMessageReceiveEventArgs(Frame[] pFrame)
        {
            m_Frame = pFrame;
        }

        public Frame[] Frame
        {
            get { return m_Frame; }
        }
    }

    public class SessionException : Exception
    {
        public SessionException(string pstrMessage) : base(pstrMessage) { }
    }

    public class ProtocalException : Exception
    {
        public ProtocalException(string pstrMessage) : base(pstrMessage) { }
    }

    /// <summary>
    /// Turns received bytes into frames through DelegatePraseToFrame; the bytes after the last
    /// whole frame are kept and put before the next read.
    /// </summary>
    public class Session
    {
        public PraseToFrameHandler DelegatePraseToFrame;
        protected byte[] m_RestBytes = new byte[0];

        public Frame[] Receive(byte[] pBuffer, int pLength)
        {
            byte[] lBuffer = new byte[m_RestBytes.Length + pLength];
            Array.Copy(m_RestBytes, lBuffer, m_RestBytes.Length);
            Array.Copy(pBuffer, 0, lBuffer, m_RestBytes.Length, pLength);
            Frame[] lFrames;
            int lFrameBytes;
            if (DelegatePraseToFrame == null || !DelegatePraseToFrame(lBuffer, lBuffer.Length, 0, out lFrames, out lFrameBytes))
            {
                m_RestBytes = lBuffer;
                return new Frame[0];
            }
            m_RestBytes = new byte[lBuffer.Length - lFrameBytes];
            Array.Copy(lBuffer, lFrameBytes, m_RestBytes, 0, m_RestBytes.Length);
            return lFrames;
        }
    }

    /// <summary>
    /// idleTimeOut: milliseconds with nothing received after which the link counts as broken
    /// (0: never). reconnect: a broken link is opened again until DisConnect is called.
    /// </summary>
    public class Protocol
    {
        protected string m_strIP;
        protected int m_Port;
        protected int m_IdleTimeOut;
        protected bool m_bReconnect;
        protected bool m_bConnected;
        protected TcpClient m_Client;
        protected Session m_Session = new Session();

        public event ProtocolReceivedEventHandler ProtocolReceived;
        public event ProtocolErrorEventHandler ProtocolError;

        public Protocol(string ip, int port) : this(ip, port, 0) { }
        public Protocol(string ip, int port, int idleTimeOut) : this(ip, port, idleTimeOut, false) { }
        public Protocol(string ip, int port, int idleTimeOut, bool reconnect)
        {
            m_strIP = ip;
            m_Port = port;
            m_IdleTimeOut = idleTimeOut;
            m_bReconnect = reconnect;
        }

        public Session Session
        {
            get { return m_Session; }
        }

        public virtual bool Connect()
        {
            m_bConnected = Open();
            return m_bConnected;
        }

        /// <summary>
        /// Closes the link and starts a new Session, with no parser and no bytes left from this
        /// link.
        /// </summary>
        public virtual void DisConnect()
        {
            m_bConnected = false;
            TcpClient lClient = m_Client;
            m_Client = null;
            if (lClient != null)
            {
                lClient.Close();
            }
            m_Session = new Session();
        }

        public void SendData(byte[] pData)
        {
            TcpClient lClient = m_Client;
            if (lClient == null)
            {
                throw new SessionException("not connected");
            }
            try
            {
                lClient.GetStream().Write(pData, 0, pData.Length);
            }
            catch (Exception e)
            {
                throw new SessionException(e.Message);
            }
        }

        protected bool Open()
        {
            TcpClient lClient = new TcpClient();
            try
            {
                lClient.Connect(m_strIP, m_Port);
            }
            catch (SocketException)
            {
                lClient.Close();
                return false;
            }
            lClient.ReceiveTimeout = m_IdleTimeOut;
            m_Client = lClient;
            Thread lThread = new Thread(delegate () { Receive(lClient); });
            lThread.IsBackground = true;
            lThread.Start();
            return true;
        }

        protected void Receive(TcpClient pClient)
        {
            byte[] lBuffer = new byte[4096];
            string lstrReason = "closed by the server";
            try
            {
                NetworkStream lStream = pClient.GetStream();
                int lCount;
                while ((lCount = lStream.Read(lBuffer, 0, lBuffer.Length)) > 0)
                {
                    Frame[] lFrames = m_Session.Receive(lBuffer, lCount);
                    ProtocolReceivedEventHandler lHandler = ProtocolReceived;
                    if (lFrames.Length > 0 && lHandler != null)
                    {
                        lHandler(this, new ProtocolMessageReceiveEventArgs(lFrames));
                    }
                }
            }
            catch (IOException e)
            {
                lstrReason = e.Message;
            }
            catch (ObjectDisposedException e)
            {
                lstrReason = e.Message;
            }
            // A link closed by DisConnect, or replaced by a later Connect, is no error.
            if (pClient != m_Client)
            {
                return;
            }
            m_Client = null;
            pClient.Close();
            if (ProtocolError != null)
            {
                ProtocolError(this, new ProtocolErrorEventArgs(lstrReason));
            }
            while (m_bReconnect && m_bConnected && !Open())
            {
                Thread.Sleep(1000);
            }
        }
    }
}
