/*
 * Read-only integer ID and state passed to WaitUserForSendCallBack subscribers, both fixed when
 * the object is constructed.
 */
using System;

namespace MSIClientLib
{
    public class WaitUserForSendCallBackArgs : EventArgs
    {
        protected int _ID;
        protected int _State;

        public WaitUserForSendCallBackArgs(int pID, int pState)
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
