using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MSIClientLib;
using Xunit;

namespace MSIClientLib.Tests
{
    /// <summary>
    /// The server's end of one test: a TcpListener on 127.0.0.1, port 0, reading and writing the
    /// exact bytes on the wire.
    /// </summary>
    public class Peer : IDisposable
    {
        private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient m_Client;

        public Peer()
        {
            m_Listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
        }

        public void Accept()
        {
            m_Client = m_Listener.AcceptTcpClient();
            m_Client.ReceiveTimeout = 5000;
        }

        /// <summary>
        /// Reads one frame up to and including its '#', decoded from GB2312.
        /// </summary>
        public string ReadFrame()
        {
            List<byte> lBytes = new List<byte>();
            int lByte;
            do
            {
                lByte = m_Client.GetStream().ReadByte();
                Assert.NotEqual(-1, lByte);
                lBytes.Add((byte)lByte);
            } while (lByte != '#');
            return Encoding.GetEncoding("GB2312").GetString(lBytes.ToArray());
        }

        public void Write(byte[] pBytes)
        {
            m_Client.GetStream().Write(pBytes, 0, pBytes.Length);
        }

        public void Write(string pstrCode, string pstrBody)
        {
            Write(Frame(pstrCode, pstrBody).FrameToBytes());
        }

        public static MSIFrame Frame(string pstrCode, string pstrBody)
        {
            return new MSIFrame(new MSIFrame.MSIFrameHead(pstrCode), new MSIFrame.MSIFrameBody(pstrBody), new MSIFrame.MSIFrameTail());
        }

        public void CloseClient()
        {
            m_Client.Close();
        }

        public void Dispose()
        {
            if (m_Client != null)
            {
                m_Client.Close();
            }
            m_Listener.Stop();
        }

        /// <summary>
        /// Takes what a handler put into the queue, failing after five seconds.
        /// </summary>
        public static T Take<T>(BlockingCollection<T> pQueue)
        {
            T lItem;
            Assert.True(pQueue.TryTake(out lItem, 5000), "nothing arrived");
            return lItem;
        }
    }
}
