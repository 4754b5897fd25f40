using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>A room of three hosts against its own server stand-in, dealt and waiting for the first play.</summary>
class Table : IDisposable
{
    public Server Server;
    public Host[] Seats;
    public string Room;
    public string[] Uids;
    public string Tag = Guid.NewGuid().ToString("N").Substring(0, 4);

    public Table(string settings = "--seed 1 --hand 3 --rounds 2", bool deal = true, bool join = true)
    {
        Server = new Server(settings);
        Seats = new[] { "ann", "bob", "cat" }.Select(n => Host.LoggedIn(Server, n + Tag)).ToArray();
        Uids = Seats.Select(h => Regex.Match(h.Show(), "ID:([0-9]+)").Groups[1].Value).ToArray();
        Seats[0].Send("click OnClickCreateRoomButton");
        Room = Regex.Match(Seats[0].WaitFor("roomID \"房间号:"), "房间号:([0-9]{6})").Groups[1].Value;
        for (int i = 1; join && i < (deal ? 3 : 2); i++) Join(Seats[i]);
        if (deal)
        {
            foreach (Host h in Seats) h.WaitFor("HandCardPrefab(Clone)");
        }
    }

    /// <summary>Opens the join panel and presses the room number's six digits.</summary>
    public static void Dial(Host h, string room)
    {
        h.Send("click OnClickJoinRoomButton");
        h.WaitFor("PanelEnterRoom(Clone)");
        foreach (char d in room) h.Send("click " + d);
    }

    public void Join(Host h)
    {
        Dial(h, Room);
        // Seated once its own seat shows the leave button.
        h.WaitFor("tuichu [b]");
    }

    /// <summary>One's own hand as suit and rank ("red3" is the red 3, "block3" the diamond 3), in order.</summary>
    public static List<string> Hand(string screen)
    {
        string box = Regex.Match(screen, "\n    Player_D\n(?:      .*\n)*?      shoupaiBox\n((?:        .*\n)*)").Groups[1].Value;
        return Regex.Matches(box, "suit <([a-z]+)>\n *point <[a-z]+([0-9]+)>").Select(m => m.Groups[1].Value + m.Groups[2].Value).ToList();
    }

    /// <summary>The first round of "--seed 1 --hand 3": ann red3 block3 plum12, bob red4 block9 black11, cat black6 red6 red11.</summary>
    public void PlayFirstRound()
    {
        Act(0, "red3", "block3");
        Act(1, "hint");
        Act(2, "black6", "red6");
        Act(0, "pass");
        Act(1, "pass");
        Act(2, "red11");
    }

    /// <summary>Waits for that seat's turn, then plays these cards ("pass" passes, "hint" presses the hint).</summary>
    public void Act(int seat, params string[] cards)
    {
        Host h = Seats[seat];
        h.WaitFor("OnClickOutCardButton [b]");
        Thread.Sleep(300);
        if (cards[0] == "pass" || cards[0] == "hint")
        {
            h.Send(cards[0] == "pass" ? "click OnClickNoOutCardButton" : "click OnClickHintButton");
        }
        else
        {
            List<string> hand = Hand(h.Show());
            foreach (string c in cards) h.Send("hover Canvas/playerList/Player_D/shoupaiBox/" + hand.IndexOf(c));
            h.Send("click OnClickOutCardButton");
        }
        Thread.Sleep(800);
    }

    public void Dispose()
    {
        foreach (Host h in Seats) h.Dispose();
        Server.Dispose();
    }
}
