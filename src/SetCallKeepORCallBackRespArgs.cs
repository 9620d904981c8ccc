/*
 * Data for the CallKeepORCallBackResp event: a seat id, a call id, a request type and a result,
 * all with public setters. The constructor order is seat id, call id, request type, result, which
 * differs from the field order, so positional callers must follow the signature.
 */
using System;

namespace MSIClientLib
{
    public class SetCallKeepORCallBackRespArgs:EventArgs
    {
        private int _ReqType;
        private int _SeatId;
        private string _CallId;
        private int _Result;

        public SetCallKeepORCallBackRespArgs(int SeatId, string CallId, int ReqType, int Result)
        {
            _SeatId = SeatId;
            _CallId = CallId;
            _Result = Result;
            _ReqType = ReqType;
        }

        public int ReqType
        {
            get { return _ReqType; }
            set { _ReqType = value; }
        }
        
        
        
        public int SeatId
        {
            get { return _SeatId; }
            set { _SeatId = value; }
        }

        public string CallId
        {
            get { return _CallId; }
            set { _CallId = value; }
        }

        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
    }
}
