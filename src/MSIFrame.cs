/*
 * Defines the text frame format of the MSI link and converts between bytes and frames. A frame is
 * a type code, a space, an optional body and a '#' tail, all encoded in GB2312; MSIFrameHead,
 * MSIFrameBody and MSIFrameTail each hold one part as a string. PraseToFrame cuts a received
 * buffer into MSIFrame objects and reports how many bytes it used. FrameToBytes produces the bytes
 * for sending. Both rely on the code-page provider that the static constructor registers.
 */
using System;
using System.Text;
using NetFrameWork;
using NormalFrameWork.Print;

namespace MSIClientLib
{    
    public class MSIFrameConst
    {
        /// <summary>
        /// Marks the end of every frame. PraseToFrame splits incoming text on this character, so a
        /// body containing '#' would be read as two frames.
        /// </summary>
        public const string strMSIFrameTail = "#";
    }

    public class MSIFrame:Frame
    {
        public class MSIFrameHead : Header
        {
            protected string m_FrameTypeCode;
            public string FrameTypeCode
            {
                get { return m_FrameTypeCode; }
            }

            public MSIFrameHead(string pFrameTypeCode)
            {
                m_FrameTypeCode = pFrameTypeCode;
            }

            /// <summary>
            /// Encodes the type code plus one separating space, so a code of two ASCII characters
            /// gives three bytes; FrameToBytes puts these bytes first.
            /// </summary>
            public byte[] HeadToBytes()
            {
                Encoding lEncoding = Encoding.GetEncoding("GB2312");
                string lStrFrameHead = m_FrameTypeCode + " ";
                Int32 lintHeadCount = lEncoding.GetByteCount(lStrFrameHead);
                byte[] lbytes = new byte[lintHeadCount];
                lEncoding.GetBytes(lStrFrameHead, 0, lStrFrameHead.Length, lbytes, 0);

                return lbytes;
            }
            public override string ToString()
            {
                return m_FrameTypeCode + " ";
            }
        }

        public class MSIFrameBody : Body
        {
            protected string m_strFrameBody;

            public MSIFrameBody(string pstrFrameBody)
            {
                m_strFrameBody = pstrFrameBody;
            }

            public string strFrameBody
            {
                get { return m_strFrameBody; }
            }

            public override string ToString()
            {
                return m_strFrameBody;
            }
        }

        public class MSIFrameTail : Tail
        {
            protected string m_strTail;

            public MSIFrameTail()
            {
                m_strTail = MSIFrameConst.strMSIFrameTail;
            }

            public string strTail
            {
                get { return m_strTail; }
            }

            public override string ToString()
            {
                return m_strTail;
            }
        }

        private MSIFrameHead m_QMFrameHead = null;
        public MSIFrameHead QMFrameHead
        {
            get { return m_QMFrameHead; }
        }

        private MSIFrameBody m_QMFrameBody = null;
        public MSIFrameBody QMFrameBody
        {
            get { return m_QMFrameBody; }
        }

        private MSIFrameTail m_QMFrameTail = null;
        public MSIFrameTail QMFrameTail
        {
            get { return m_QMFrameTail; }
        }

        public MSIFrame(MSIFrameHead pFrameHead, MSIFrameBody pFrameBody, MSIFrameTail pFrameTail)
        {
            m_QMFrameHead = pFrameHead;
            m_QMFrameBody = pFrameBody;
            m_QMFrameTail = pFrameTail;
        }

        /// <summary>
        /// Leaves all three parts null, so this instance can serve as a parser (as
        /// MSIProtocol.Connect uses it), but ToString and FrameToBytes need the three-part
        /// constructor.
        /// </summary>
        public MSIFrame()
        {
        }

        /// <summary>
        /// .NET knows GB2312 only once the code-page provider is registered.
        /// </summary>
        static MSIFrame()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Rebuilds the wire text: head "AB" and body "1 2" give "AB 1 2#".
        /// </summary>
        public override string ToString()
        {
            return m_QMFrameHead.ToString() + m_QMFrameBody.ToString() + m_QMFrameTail.ToString();
        }

        //
        // ժҪ:
        //     解析数据为Frame对象
        //
        // 参数:
        //   Buffer:
        //转换的数据缓冲区
        //
        //   pLength:
        //数据长度
        //
        //   pStart:
        //数据转换开始位置
        //
        //   pFrame:
        //解析得到的报文对象
        //
        //   FrameBytes:
        //解析完成的字节数
        //
        // 返回结果:
        //返回是否成功完成转换： false 无数据可转化 true可进行转化
        public override bool PraseToFrame(byte[] Buffer, int pLength, int pStart, out Frame[] pFrame, out int FrameBytes)
        {
         
                
            pFrame = null;
            FrameBytes = 0;
            Encoding lEncoding = Encoding.GetEncoding("GB2312");            
            string lstrData = lEncoding.GetString(Buffer, pStart, pLength);
        
            // An empty buffer gives false, with pFrame null and FrameBytes 0.
            if (pLength == 0)
            { return false; }

             // Each '#' closes one frame. The last piece is whatever follows the final '#', either
             // empty or an incomplete frame, so it makes no frame and its bytes are not counted.
             // Example: "A 1#B#C" splits into three pieces, giving two frames and FrameBytes 6,
             // and the one byte of "C" is left unconsumed. Text with no '#' gives true and an
             // empty array.
             string[] lStrArrayFrame = lstrData.Split(MSIFrameConst.strMSIFrameTail.ToCharArray());
            
         
            pFrame = new Frame[lStrArrayFrame.Length - 1];
            for (int i = 0; i < lStrArrayFrame.Length - 1; i++)
            {
               
                // Puts back the '#' that Split removed, so the byte count below includes the tail.
                lStrArrayFrame[i] = lStrArrayFrame[i] + MSIFrameConst.strMSIFrameTail;
                if (lStrArrayFrame[i].IndexOf(MSIFrameConst.strMSIFrameTail) == -1)
                {
                    return false;
                }
                String lStr = lStrArrayFrame[i].Substring(0, lStrArrayFrame[i].Length - 1);

                // Counts the frame's GB2312 bytes, not its characters: a Chinese character is two
                // bytes.
                FrameBytes += lEncoding.GetByteCount(lStrArrayFrame[i]);


                //的到帧头
                char[] lChar = { ' ' };
                // Splits at the first space only, so "AB 1 2" gives head "AB" and body "1 2". A
                // frame with no space, such as "B", gets an empty body.
                string[] Linfo = lStr.Split(lChar, 2);
                MSIFrameHead lHead = new MSIFrameHead(Linfo[0]);
                MSIFrameBody lBody;
                if (Linfo.Length == 1)
                {
                    lBody = new MSIFrameBody(String.Empty);
                }
                else
                {
                    lBody = new MSIFrameBody(Linfo[1]);
                }


                //的到帧尾
                MSIFrameTail lTail = new MSIFrameTail();

                pFrame[i] = new MSIFrame(lHead, lBody, lTail);
            }
            return true;
        }
    

        /// <summary>
        /// Builds head (code plus space), body and '#' in that order, sizing the array from GB2312
        /// byte counts rather than string lengths so that two-byte characters fit. An empty body
        /// still leaves the space, which PraseToFrame reads back as an empty body.
        /// </summary>
        public byte[] FrameToBytes()
        {
            Encoding lEncoding = Encoding.GetEncoding("GB2312");

            Int32 bytesCount = 0;
            byte[] headbytes = m_QMFrameHead.HeadToBytes();
            Int32 bodyCount = lEncoding.GetByteCount(m_QMFrameBody.strFrameBody);
            Int32 tailCount = lEncoding.GetByteCount(m_QMFrameTail.strTail);
            byte[] bytes = new byte[headbytes.Length + bodyCount + tailCount];
            Array.Copy(headbytes, 0, bytes, bytesCount, headbytes.Length);

            bytesCount = bytesCount + headbytes.Length;

            lEncoding.GetBytes(m_QMFrameBody.strFrameBody, 0, m_QMFrameBody.strFrameBody.Length, bytes, bytesCount);
            bytesCount = bytesCount + bodyCount;

            lEncoding.GetBytes(m_QMFrameTail.strTail, 0, m_QMFrameTail.strTail.Length, bytes, bytesCount);

            return bytes;
        }

        public void Print(IPrint PrintImpl)
        {
            PrintImpl.Print(ToString());
        }

    }
}
