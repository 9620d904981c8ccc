/*
 * Immutable data for the CallEstablish event: an integer ID, the string call id and an integer
 * state, all set once by the constructor and exposed through read-only properties.
 */
using System;

namespace MSIClientLib
{
    public class CallEstablishEventArgs : EventArgs
    {
        protected int _ID;
        protected string _CallId;
        protected int _State;

        public CallEstablishEventArgs(int pID, string pCallId, int pState)
        {
            _ID = pID;
            _CallId = pCallId;
            _State = pState;
        }

        public int ID
        {
            get { return _ID; }

        }

        public string CallId
        {
            get { return _CallId; }

        }

        public int State
        {
            get { return _State; }
        }

    }
}
