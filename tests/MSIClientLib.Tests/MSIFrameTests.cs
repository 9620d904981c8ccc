/*
 * Checks the byte layout MSIFrame writes and reads: the type code, a space, the body and a closing
 * '#'. PraseToFrame splits a buffer into whole frames and reports how many bytes those frames
 * used, so bytes after the last '#' stay unconsumed.
 */
using System.Text;
using NetFrameWork;
using Xunit;

namespace MSIClientLib.Tests
{
    public class MSIFrameTests
    {
        [Fact]
        public void Encodes_head_space_body_and_tail()
        {
            MSIFrame lFrame = Peer.Frame("LOGIN", "1001");
            Assert.Equal("LOGIN 1001#", lFrame.ToString());
            Assert.Equal(Encoding.ASCII.GetBytes("LOGIN 1001#"), lFrame.FrameToBytes());

            MSIFrame lChinese = Peer.Frame("T", "中文");
            // The two Chinese characters become four bytes, two each, so the body is not ASCII;
            // Peer decodes these same bytes as GB2312.
            Assert.Equal(new byte[] { (byte)'T', (byte)' ', 0xD6, 0xD0, 0xCE, 0xC4, (byte)'#' }, lChinese.FrameToBytes());
        }

        [Fact]
        public void Parses_whole_frames_and_leaves_the_rest()
        {
            byte[] lBuffer = Encoding.ASCII.GetBytes("A 1#B 2#C");
            Frame[] lFrames;
            int lFrameBytes;
            // The trailing 'C' has no '#' yet, so it gives no frame; the count of 8 covers 'A 1#'
            // and 'B 2#' at four bytes each.
            Assert.True(new MSIFrame().PraseToFrame(lBuffer, lBuffer.Length, 0, out lFrames, out lFrameBytes));
            Assert.Equal(2, lFrames.Length);
            Assert.Equal("A", ((MSIFrame)lFrames[0]).QMFrameHead.FrameTypeCode);
            Assert.Equal("1", ((MSIFrame)lFrames[0]).QMFrameBody.strFrameBody);
            Assert.Equal("B", ((MSIFrame)lFrames[1]).QMFrameHead.FrameTypeCode);
            Assert.Equal("2", ((MSIFrame)lFrames[1]).QMFrameBody.strFrameBody);
            Assert.Equal(8, lFrameBytes);
        }

        [Fact]
        public void Parses_a_frame_without_body_and_refuses_no_data()
        {
            byte[] lBuffer = Encoding.ASCII.GetBytes("SETIDLE#");
            Frame[] lFrames;
            int lFrameBytes;
            Assert.True(new MSIFrame().PraseToFrame(lBuffer, lBuffer.Length, 0, out lFrames, out lFrameBytes));
            Assert.Equal("SETIDLE", ((MSIFrame)lFrames[0]).QMFrameHead.FrameTypeCode);
            Assert.Equal("", ((MSIFrame)lFrames[0]).QMFrameBody.strFrameBody);

            // Given zero bytes, parsing returns false rather than succeeding with no frames.
            Assert.False(new MSIFrame().PraseToFrame(lBuffer, 0, 0, out lFrames, out lFrameBytes));
        }

        [Fact]
        public void Counts_the_GB2312_bytes_of_a_Chinese_frame()
        {
            byte[] lBuffer = { (byte)'T', (byte)' ', 0xD6, 0xD0, 0xCE, 0xC4, (byte)'#', (byte)'C' };
            Frame[] lFrames;
            int lFrameBytes;
            Assert.True(new MSIFrame().PraseToFrame(lBuffer, lBuffer.Length, 0, out lFrames, out lFrameBytes));
            Assert.Equal("中文", ((MSIFrame)lFrames[0]).QMFrameBody.strFrameBody);
            // The 7 counts bytes, not characters: 'T', space, four body bytes and '#', leaving out
            // 'C'. The decoded text 'T 中文#' has only five characters, so a character count would
            // be wrong here.
            Assert.Equal(7, lFrameBytes);
        }
    }
}
