/*
 * Read-only ID and integer Result of a login, delivered to Logined subscribers through
 * LoginEventHandler.
 */
using System;

namespace MSIClientLib
{
    public class LoginEventArgs : EventArgs
    {
        protected int _ID;
        protected int _Result;

        public LoginEventArgs(int pID, int pResult)
        {
            _ID = pID;
            _Result = pResult;
        }

        public int ID
        {
            get { return _ID; }
        }

        public int Result
        {
            get { return _Result; }
        }
    }
}
