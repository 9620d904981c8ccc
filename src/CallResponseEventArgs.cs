/*
 * Read-only ID and call id for CallResponseEventHandler; unlike the other args classes here, the
 * call id is an int, not a string.
 */
using System;

namespace MSIClientLib
{
    public class CallResponseEventArgs : EventArgs
    {
        protected int _ID;
        protected int _CallId;
        public CallResponseEventArgs(int pID, int pCallId)
        {
            _ID = pID;
            _CallId = pCallId;
        }

        public int ID
        {
            get { return _ID; }

        }

        public int CallId
        {
            get { return _CallId; }

        }
    }
}
