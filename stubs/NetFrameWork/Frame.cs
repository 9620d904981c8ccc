// Stands in for the maker's framework (NetFrameWork): only the members that MSIClientLib calls,
// written from those callers.
using System;

namespace NetFrameWork
{
    public abstract class Header
    {
    }

    public abstract class Body
    {
    }

    public abstract class Tail
    {
    }

    /// <summary>
    /// A message on the wire. PraseToFrame turns pLength bytes of Buffer from pStart into the whole
    /// frames found there and says in FrameBytes how many bytes they used.
    /// </summary>
    public abstract class Frame
    {
        public abstract bool PraseToFrame(byte[] Buffer, int pLength, int pStart, out Frame[] pFrame, out int FrameBytes);
    }

    public delegate void ProtocolErrorEventHandler(object sender, ProtocolErrorEventArgs e);

    public class ProtocolErrorEventArgs : EventArgs
    {
        protected string m_strReason;

        public ProtocolErrorEventArgs(string pstrReason)
        {
            m_strReason = pstrReason;
        }

        public string Reason
        {
            get { return m_strReason; }
        }
    }
}
