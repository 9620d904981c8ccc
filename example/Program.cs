// One short example of the library: seat 1001 (work number 2001) and a listener run one call
// through the server given as host and port, and every event the seat receives is printed.
using System;
using System.Collections;
using System.Collections.Concurrent;
using MSIClientLib;

/// <summary>
/// Names of the events Show has printed, in arrival order. A BlockingCollection lets Main block in
/// Wait while the handlers add names from whatever thread raises the events.
/// </summary>
static class Program
{
    static readonly BlockingCollection<string> s_Events = new BlockingCollection<string>();

    static void Show(string pstrEvent, EventArgs e)
    {
        Console.Write(pstrEvent + ":");
        foreach (System.Reflection.PropertyInfo lProperty in e.GetType().GetProperties())
        {
            object lValue = lProperty.GetValue(e);
            // ArrayList values, such as the seat states of GetSeatOfficeState, are joined with
            // commas so that their items print instead of the type name.
            Console.Write(" " + lProperty.Name + "=" + (lValue is ArrayList ? String.Join(",", ((ArrayList)lValue).ToArray()) : lValue));
        }
        Console.WriteLine();
        s_Events.Add(pstrEvent);
    }

    static void Wait(string pstrEvent)
    {
        string lEvent;
        do
        {
            // Each take waits at most 5000 ms, and names other than pstrEvent are dropped. An
            // event that arrives before its own Wait is therefore lost to any later Wait for it.
            if (!s_Events.TryTake(out lEvent, 5000)) throw new TimeoutException("no " + pstrEvent + " from the server");
        } while (lEvent != pstrEvent);
    }

    static int Main(string[] args)
    {
        // args[0] is the host and args[1] the port. Fewer than two arguments, or a port that is
        // not a number, throws before anything connects.
        Communication lSeat = new Communication(args[0], int.Parse(args[1]));
        CommunicationListen lListen = new CommunicationListen(args[0], int.Parse(args[1]));
        string lCallId = null;
        lSeat.Logined += (s, e) => Show("Logined", e);
        // lCallId is set before Show queues CallIn, so once Wait("CallIn") returns, the later
        // requests can send it.
        lSeat.CallIn += (s, e) => { lCallId = e.CallId; Show("CallIn", e); };
        lSeat.CallEstablish += (s, e) => Show("CallEstablish", e);
        lSeat.CallKeepORCallBackResp += (s, e) => Show("CallKeepORCallBackResp", e);
        lSeat.CallEnd += (s, e) => Show("CallEnd", e);
        lSeat.GetSeatOfficeState += (s, e) => Show("GetSeatOfficeState", e);
        lSeat.GetCallOutResp += (s, e) => Show("GetCallOutResp", e);
        lSeat.WaitUserForSendCall += (s, e) => Show("WaitUserForSendCall", e);
        lSeat.WaitUserForSendCallBack += (s, e) => Show("WaitUserForSendCallBack", e);
        lSeat.SetMSIStateOutCallResp += (s, e) => Show("SetMSIStateOutCallResp", e);
        lSeat.MSITurnToOhterMSIResp += (s, e) => Show("MSITurnToOhterMSIResp", e);
        // Errors are printed but not queued, so a broken link shows up as the next Wait timing
        // out.
        lSeat.CommunicationError += (s, e) => Console.WriteLine("CommunicationError: " + e.Reason);
        // The || short-circuits: if the seat fails to connect, the listener never tries.
        if (!lSeat.Connect() || !lListen.Connect())
        {
            Console.WriteLine("no server at " + args[0] + ":" + args[1]);
            return 1;
        }

        lSeat.SendLogin(1001, 2001, "1234", 0, 0, "");
        Wait("Logined");
        lListen.SendLogin(2001);
        lListen.ReportCallIn(2001, "13900000000", "8001");
        Wait("CallIn");
        lSeat.SendCallInResponse(1001, lCallId, 1);
        Wait("CallEstablish");
        lListen.ReportCallConnected(2001);
        Wait("CallEstablish");
        lSeat.SendCallKeepORCallBack(1001, lCallId, 1);
        Wait("CallKeepORCallBackResp");
        lSeat.SendCallKeepORCallBack(1001, lCallId, 0);
        Wait("CallKeepORCallBackResp");
        lListen.ReportCallEnd(2001);
        Wait("CallEnd");
        lSeat.SendGetSeatOfficeStateReq(1001);
        Wait("GetSeatOfficeState");
        lSeat.SendCallOutRequest(1001, "13900000001", "8001");
        Wait("GetCallOutResp");
        lListen.DisConnect();
        lSeat.DisConnect();
        return 0;
    }
}
