/*
 * Data for the MSITurnToOhterMSIResp event: the ID, the call id and an integer state. The
 * constructor takes the call id before the state, and all three properties have public setters.
 */
using System;

namespace MSIClientLib
{
    public class MSITurnToOhterMSIRespArgs:EventArgs
    {
        private int _ID;
        private int _State;
        private string _CallId;

        public MSITurnToOhterMSIRespArgs(int pId,string pCallId,int pState)
        {
            _ID = pId;
            _State = pState;
            _CallId = pCallId;
        }

        public string CallId
        {
            get { return _CallId; }
            set { _CallId = value; }
        }
        
        
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public int State
        {
            get { return _State; }
            set { _State = value; }
        }
    }
}
