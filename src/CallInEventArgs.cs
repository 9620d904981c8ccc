/*
 * Read-only data for the CallIn event, describing an incoming call with eight values set once by
 * the constructor: the MSI id, the call id, the MSI id the call was turned from, a type code, and
 * the called, caller, first-called and call-data strings.
 */
using System;


namespace MSIClientLib
{
    public class CallInEventArgs : EventArgs
    {
        protected int _MSIID;
        protected string _CallId;
        protected int _TurnFormMSIId;
        protected int _Type;
        protected string _Called;
        protected string _Caller;
        protected string _FirstCalled;
        protected string _CollData;

        /// <summary>
        /// The parameter order (id, call id, turned-from id, type, called, caller, first called,
        /// data) differs from the field order, so positional arguments must follow this signature,
        /// not the property list.
        /// </summary>
        public CallInEventArgs(int pID, string pCallId, int  pTurnFromMSIId,int pType ,string pCalled, string pCaller, string pFirstCalled, string pCallData)
        {
            _MSIID = pID;
            _CallId = pCallId;
            _Called = pCalled;
            _Caller = pCaller;
            _FirstCalled = pFirstCalled;
            _CollData = pCallData;
            _Type = pType;
            _TurnFormMSIId = pTurnFromMSIId;
        }

        public int MSIID
        {
            get { return _MSIID; }

        }

        public string CallId
        {
            get { return _CallId; }

        }

        public string Called
        {
            get { return _Called; }

        }

        public string Caller
        {
            get { return _Caller; }

        }

        public string FirstCalled
        {
            get { return _FirstCalled; }

        }

        /// <summary>
        /// Returns the constructor's pCallData argument under the CollData name.
        /// </summary>
        public string CollData
        {
            get { return _CollData; }

        }

        public int Type
        {
            get { return _Type; }
        }

        public int TurnFormMSIId
        {
            get { return _TurnFormMSIId; }
        }

    }
}
