/*
 * Data for the SetMSIStateOutCallResp event: an integer ID and state, both set by the constructor
 * and changeable afterwards through public setters.
 */
using System;

namespace MSIClientLib
{
    public class SetMSIStateOutCallRespArgs : EventArgs       
    {
        private int _ID;
        private int _State;

        public SetMSIStateOutCallRespArgs(int pId, int pState)
        {
            _ID = pId;
            _State = pState;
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
