// A plain stand-in for the call-centre server, which drives the phone switch and can't be had
// here. It listens on 127.0.0.1 at the port given, reads frames with MSIFrame through the
// framework stand-in's Session, answers seat and listener frames from what it is sent (frames as
// in the README), and prints every frame it receives and sends. A line "MSIUser CODE body" on
// standard input is sent to that seat as "CODE body#".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MSIClientLib;
using NormalFrameWork.Net;
using NormalFrameWork.Print;

class ConsolePrint : IPrint
{
    private readonly string m_strPrefix;

    public ConsolePrint(string pstrPrefix)
    {
        m_strPrefix = pstrPrefix;
    }

    public void Print(string pstrText)
    {
        Console.WriteLine(m_strPrefix + pstrText);
    }
}

class Seat
{
    public string WorkNo;
    public string State = "0";
    public string LastCallId = "";
    public NetworkStream Stream;
}

static class Program
{
    static readonly IPrint s_Received = new ConsolePrint("<- ");
    static readonly IPrint s_Sent = new ConsolePrint("-> ");
    static readonly Dictionary<string, Seat> s_Seats = new Dictionary<string, Seat>();
    // Call id: "Called Caller FirstCalled CallData" as last sent in a CALLIN.
    static readonly Dictionary<string, string> s_Calls = new Dictionary<string, string>();
    static int s_NextCallId;

    static void Main(string[] args)
    {
        TcpListener lListener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        lListener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + args[0]);
        new Thread(ReadConsole) { IsBackground = true }.Start();
        while (true)
        {
            TcpClient lClient = lListener.AcceptTcpClient();
            new Thread(() => Serve(lClient.GetStream())) { IsBackground = true }.Start();
        }
    }

    static void ReadConsole()
    {
        string lLine;
        while ((lLine = Console.ReadLine()) != null)
        {
            string[] lParts = lLine.Split(new char[] { ' ' }, 3);
            lock (s_Seats)
            {
                if (lParts.Length > 1 && s_Seats.ContainsKey(lParts[0]))
                    Send(s_Seats[lParts[0]].Stream, lParts[1], lParts.Length > 2 ? lParts[2] : "");
            }
        }
    }

    static void Serve(NetworkStream pStream)
    {
        byte[] lRead = new byte[4096];
        Session lSession = new Session();
        lSession.DelegatePraseToFrame += new MSIFrame().PraseToFrame;
        int lCount;
        try
        {
            while ((lCount = pStream.Read(lRead, 0, lRead.Length)) > 0)
            {
                foreach (MSIFrame lFrame in lSession.Receive(lRead, lCount))
                {
                    lFrame.Print(s_Received);
                    try
                    {
                        lock (s_Seats) Handle(lFrame, pStream);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("not answered: " + e.Message);
                    }
                }
            }
        }
        catch (IOException e)
        {
            Console.WriteLine("link ended: " + e.Message);
        }
        lock (s_Seats)
        {
            foreach (KeyValuePair<string, Seat> lSeat in new List<KeyValuePair<string, Seat>>(s_Seats))
                if (lSeat.Value.Stream == pStream) s_Seats.Remove(lSeat.Key);
        }
    }

    static void Handle(MSIFrame pFrame, NetworkStream pStream)
    {
        string lBody = pFrame.QMFrameBody.strFrameBody;
        string[] lFields = lBody.Split(' ');
        Seat lSeat;
        switch (pFrame.QMFrameHead.FrameTypeCode)
        {
            case "LOGIN":
                lFields = lBody.Split(new char[] { ' ' }, 6);
                if (lFields[2] != "") s_Seats[lFields[0]] = new Seat { WorkNo = lFields[1], Stream = pStream };
                Send(pStream, "LOGIN", lFields[0], lFields[2] == "" ? 0 : 1);
                break;
            case "SETSTATE":
                s_Seats[lFields[0]].State = lFields[1];
                break;
            case "SETIDLE":
                s_Seats[lFields[0]].State = "0";
                break;
            case "GETSEATSTATE":
                List<string> lItems = new List<string> { lFields[0], s_Seats.Count.ToString() };
                foreach (KeyValuePair<string, Seat> lEach in s_Seats) lItems.Add(lEach.Key + ":" + lEach.Value.State);
                Send(pStream, "GETSEATSTATE", lItems.ToArray());
                break;
            case "SETOUTCALL":
                s_Seats[lFields[0]].State = lFields[1];
                Send(pStream, "SETOUTCALL", lFields[0], lFields[1]);
                break;
            case "CALLOUT":
                Send(pStream, "CALLOUT", lFields[0], ++s_NextCallId, 1, "dialing", lFields[1]);
                break;
            case "CALLKEEP":
                Send(pStream, "CALLKEEP", lFields[0], lFields[1], lFields[2], 1);
                break;
            case "TURNMSI":
                bool lbOther = s_Seats.TryGetValue(lFields[2], out lSeat);
                Send(pStream, "TURNMSI", lFields[0], lFields[1], lbOther ? 1 : 0);
                string lNumbers;
                if (lbOther) CallIn(lFields[2], lFields[1], lFields[0], 1, s_Calls.TryGetValue(lFields[1], out lNumbers) ? lNumbers : "   ");
                break;
            case "CALLINRESP":
                if (lFields[2] == "1") Send(pStream, "CALLESTABLISH", lFields[0], lFields[1], 1);
                break;
            case "CALLEND":
                Send(pStream, "CALLEND", lFields[0], lFields[1], 0);
                break;
            case "REPORTCALLIN":
                string lSeatId = SeatOf(lFields[0]);
                if (lSeatId != null) CallIn(lSeatId, (++s_NextCallId).ToString(), "0", 0, String.Join(" ", lFields[2], lFields[1], lFields[2], ""));
                break;
            case "REPORTCONNECTED":
            case "REPORTCALLEND":
                lSeatId = SeatOf(lFields[0]);
                if (lSeatId != null)
                    Send(s_Seats[lSeatId].Stream, pFrame.QMFrameHead.FrameTypeCode == "REPORTCONNECTED" ? "CALLESTABLISH" : "CALLEND", lSeatId, s_Seats[lSeatId].LastCallId, 1);
                break;
        }
    }

    static string SeatOf(string pWorkNo)
    {
        foreach (KeyValuePair<string, Seat> lEach in s_Seats)
            if (lEach.Value.WorkNo == pWorkNo) return lEach.Key;
        return null;
    }

    static void CallIn(string pSeatId, string pCallId, string pTurnFrom, int pType, string pNumbers)
    {
        s_Calls[pCallId] = pNumbers;
        s_Seats[pSeatId].LastCallId = pCallId;
        Send(s_Seats[pSeatId].Stream, "CALLIN", pSeatId, pCallId, pTurnFrom, pType, pNumbers);
    }

    static void Send(NetworkStream pStream, string pCode, params object[] pFields)
    {
        MSIFrame lFrame = new MSIFrame(new MSIFrame.MSIFrameHead(pCode), new MSIFrame.MSIFrameBody(String.Join(" ", pFields)), new MSIFrame.MSIFrameTail());
        lFrame.Print(s_Sent);
        byte[] lBytes = lFrame.FrameToBytes();
        try
        {
            pStream.Write(lBytes, 0, lBytes.Length);
        }
        catch (IOException e)
        {
            Console.WriteLine("not sent: " + e.Message);
        }
    }
}
