/*
 * Data for the GetSeatOfficeState event: the ID, a count and an untyped ArrayList of state
 * entries. Count is stored apart from the list and is not checked against arrayState.Count. The
 * list reference is kept as passed, not copied.
 */
using System;
using System.Collections;
using NormalFrameWork.Net;

namespace MSIClientLib
{
    public class GetSeatOfficeStateArgs : EventArgs
    {
        protected int _ID;
        protected int _Count;
        protected ArrayList _arrayState;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public GetSeatOfficeStateArgs(int pId, int Count, ArrayList parrayState)
        {
            _ID = pId;
            _Count = Count;
            _arrayState = parrayState;
        }
        public int Count
        {
            get { return _Count; }
        }


        public ArrayList arrayState
        {
            get { return _arrayState; }
        }


    }
}
