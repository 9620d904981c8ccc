/*
 * Read-only integer ID and state passed to SendTurnIVRNodeEventHandler subscribers, both fixed by
 * the constructor.
 */
using System;
using NetFrameWork;

namespace MSIClientLib
{
    public class SendTurnIVRNodeArgs : EventArgs
    {
        protected int _ID;
        protected int _State;

        public SendTurnIVRNodeArgs(int pID, int pState)
        {
            _ID = pID;
            _State = pState;
        }

        public int ID
        {
            get { return _ID; }

        }

        public int State
        {
            get { return _State; }
        }

    }
}
