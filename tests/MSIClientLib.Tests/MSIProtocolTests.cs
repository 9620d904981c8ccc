/*
 * Drives MSIProtocol against a Peer on loopback and checks the bytes on the socket: frames it
 * sends, frames it raises through MSIProtocolReceive, and a dropped link through ProtocolError.
 * Each test calls Connect before Peer.Accept; Connect can already succeed then because the Peer's
 * listener was started in its constructor. Received frames are turned into strings in the event
 * handler and passed to the test thread through a blocking queue. Peer.Take then waits for them
 * with a timeout.
 */
using System.Collections.Concurrent;
using System.Threading;
using NetFrameWork;
using NormalFrameWork.Net;
using Xunit;

namespace MSIClientLib.Tests
{
    public class MSIProtocolTests
    {
        /// <summary>
        /// Each frame in one event becomes its own queue entry. Callers subscribe before the
        /// Connect whose frames they expect.
        /// </summary>
        private static BlockingCollection<string> Collect(MSIProtocol pProtocol)
        {
            BlockingCollection<string> lQueue = new BlockingCollection<string>();
            pProtocol.MSIProtocolReceive += delegate (object sender, MSIProtocolReceiveEventArgs e)
            {
                foreach (MSIFrame lFrame in e.Frame)
                {
                    lQueue.Add(lFrame.ToString());
                }
            };
            return lQueue;
        }

        [Fact]
        public void Sends_a_frame()
        {
            using (Peer lPeer = new Peer())
            {
                MSIProtocol lProtocol = new MSIProtocol("127.0.0.1", lPeer.Port);
                Assert.True(lProtocol.Connect());
                lPeer.Accept();
                lProtocol.SendFrame(Peer.Frame("LOGIN", "1001"));
                Assert.Equal("LOGIN 1001#", lPeer.ReadFrame());
                lProtocol.DisConnect();
            }
        }

        [Fact]
        public void Delivers_a_frame_split_over_two_reads_once_whole()
        {
            using (Peer lPeer = new Peer())
            {
                MSIProtocol lProtocol = new MSIProtocol("127.0.0.1", lPeer.Port);
                BlockingCollection<string> lQueue = Collect(lProtocol);
                Assert.True(lProtocol.Connect());
                lPeer.Accept();
                byte[] lBytes = Peer.Frame("CALLIN", "中文").FrameToBytes();
                // 'CALLIN' and the space take 7 bytes and '中' takes 2, so ten bytes stop after the
                // first byte of '文'.
                lPeer.Write(lBytes[..10]); // ends inside the two bytes of "文"
                // The pause gives the client a chance to read the first part on its own, so it has
                // to keep those bytes until the rest arrives.
                Thread.Sleep(200);
                lPeer.Write(lBytes[10..]);
                lPeer.Write("B", "2");
                // The split frame must come out whole and ahead of 'B 2', so kept bytes join the
                // next read in order.
                Assert.Equal("CALLIN 中文#", Peer.Take(lQueue));
                Assert.Equal("B 2#", Peer.Take(lQueue));
                lProtocol.DisConnect();
            }
        }

        [Fact]
        public void Connect_disconnect_connect_delivers_a_frame_once()
        {
            using (Peer lPeer = new Peer())
            {
                MSIProtocol lProtocol = new MSIProtocol("127.0.0.1", lPeer.Port);
                Assert.True(lProtocol.Connect());
                lPeer.Accept();
                lProtocol.DisConnect();
                // Subscribing after the first DisConnect means only the second connection's frames
                // are counted.
                BlockingCollection<string> lQueue = Collect(lProtocol);
                Assert.True(lProtocol.Connect());
                lPeer.Accept();
                // The body itself holds a space, and it must come back unchanged after the code.
                lPeer.Write("LOGIN", "1001 1");
                Assert.Equal("LOGIN 1001 1#", Peer.Take(lQueue));
                string lExtra;
                // Waiting 300 ms for a second item checks that reconnecting delivers the frame
                // once, not once per Connect.
                Assert.False(lQueue.TryTake(out lExtra, 300));
                lProtocol.DisConnect();
            }
        }

        [Fact]
        public void Reports_a_closed_link()
        {
            using (Peer lPeer = new Peer())
            {
                MSIProtocol lProtocol = new MSIProtocol("127.0.0.1", lPeer.Port);
                BlockingCollection<ProtocolErrorEventArgs> lErrors = new BlockingCollection<ProtocolErrorEventArgs>();
                lProtocol.ProtocolError += delegate (object sender, ProtocolErrorEventArgs e) { lErrors.Add(e); };
                Assert.True(lProtocol.Connect());
                lPeer.Accept();
                lPeer.CloseClient();
                // Closing the peer's socket must raise ProtocolError with a Reason set.
                Assert.NotNull(Peer.Take(lErrors).Reason);

                lProtocol.DisConnect();
                // After DisConnect, SendFrame refuses with a ProtocalException.
                Assert.Throws<ProtocalException>(delegate () { lProtocol.SendFrame(Peer.Frame("LOGIN", "1001")); });
            }
        }
    }
}
