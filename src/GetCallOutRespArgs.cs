/*
 * Data for the GetCallOutResp event: the ID, the call id, an integer state and a reason string.
 * Every property has a public setter, and one args object is passed to every subscriber, so a
 * change made in one handler is seen by the handlers after it.
 */
using System;

namespace MSIClientLib
{
    public class GetCallOutRespArgs : EventArgs
    {
        protected int _ID;
        protected string _CallId;
        protected int _State;
        protected string _Reason;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string CallId
        {
            get { return _CallId; }
            set { _CallId = value; }
        }

        public int State
        {
            get { return _State; }
            set { _State = value; }
        }

        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; }
        }

        public GetCallOutRespArgs(int pId, string CallId, int State, string Reason)
        {
            _ID = pId;
            _CallId = CallId;
            _State = State;
            _Reason = Reason;
        }
    }
}
