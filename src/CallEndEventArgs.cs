/*
 * Carries the data of a call-end notice to CallEnd subscribers: an integer ID, the string call id
 * and an integer hand type. Only HandType can be changed after construction.
 */
using System;

namespace MSIClientLib
{
    public class CallEndEventArgs : EventArgs
    {
        protected int _ID;
        protected string _CallId;
        protected int _HandType;

        public int HandType
        {
            get { return this._HandType; }
            set { this._HandType = value; }

        }
        public CallEndEventArgs(int pID, string pCallId, int HandType)
        {
               _ID = pID;
            _CallId = pCallId;
            _HandType = HandType;
            
        }

        public int ID
        {
            get { return _ID; }
            
        }

        public string CallId
        {
            get { return _CallId; }           
        }

    }
}
