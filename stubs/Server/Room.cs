// The server stand-in's room: seating, ready, the deal, turns, plays and passes, declared cards,
// the plain settlement, continue, chat, the dissolve vote, leaving, offline and reconnect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

class Seat
{
    public Account Account;
    public Conn Conn;
    public string Ip = "";
    public bool Ready, Continued;
    public int Integral, LeftTotal;
    public List<(int rank, string suit)> Hand = new List<(int, string)>();
}

class Room
{
    public static Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
    static readonly string[] Suits = { "red", "black", "block", "plum" };

    public int Id, Owner, Round;
    public Seat[] Seats = new Seat[3];
    public bool Started, Playing, IsFirst;
    public int Turn, LastPlayer;
    public JsonObject LastPlay;
    public int Requester = -1;
    public HashSet<int> Agreed = new HashSet<int>();

    public static Room Create(int owner)
    {
        Room room = new Room { Owner = owner };
        do room.Id = Program.Random.Next(100000, 1000000); while (Rooms.ContainsKey(room.Id));
        Rooms[room.Id] = room;
        return room;
    }

    public static Room Of(int uid)
    {
        return Rooms.Values.FirstOrDefault(r => r.SeatOf(uid) >= 0);
    }

    int SeatOf(int uid)
    {
        return Array.FindIndex(Seats, s => s != null && s.Account.Uid == uid);
    }

    void ToAll(string act, JsonObject data, int except = -1)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i != except && Seats[i] != null && Seats[i].Conn != null) Seats[i].Conn.Send(act, (JsonObject)data.DeepClone());
        }
    }

    JsonObject Info(int i)
    {
        Seat s = Seats[i];
        return new JsonObject
        {
            ["uid"] = s.Account.Uid, ["name"] = s.Account.Name, ["headpic"] = s.Account.Headpic,
            ["sex"] = s.Account.Sex, ["ip"] = s.Ip, ["integral"] = s.Integral
        };
    }

    /// <summary>Cards grouped by rank, ranks 3..13 then 1 then 2, with a flag per suit.</summary>
    static JsonArray Grouped(IEnumerable<(int rank, string suit)> cards)
    {
        JsonArray list = new JsonArray();
        foreach (var group in cards.GroupBy(c => c.rank).OrderBy(g => g.Key <= 2 ? g.Key + 13 : g.Key))
        {
            JsonObject entry = new JsonObject { ["type"] = group.Key };
            foreach (string suit in Suits) entry[suit] = group.Any(c => c.suit == suit) ? 1 : 0;
            entry["num"] = group.Count();
            list.Add(entry);
        }
        return list;
    }

    public static void Handle(Conn conn, JsonObject request)
    {
        string act = (string)request["act"];
        JsonObject data = request["data"] as JsonObject ?? new JsonObject();
        Room room;
        if (act == "joinRoom")
        {
            if (!Rooms.TryGetValue((int)data["roomId"], out room))
            {
                conn.Send("joinRoom", null, 52);
                return;
            }
            room.Join(conn);
            return;
        }
        room = Of(conn.Uid);
        if (room == null) return;
        int seat = room.SeatOf(conn.Uid);
        switch (act)
        {
            case "playerReady": room.SetReady(seat); break;
            case "playCard": room.Play(seat, (JsonObject)data["playCards"]); break;
            case "pass": room.Pass(seat); break;
            case "continue": room.Continue(seat); break;
            case "sendTipMsg":
                JsonObject tip = new JsonObject { ["playerIndex"] = seat + 1, ["msgId"] = data["msgId"]?.DeepClone() };
                if (data["msg"] != null) tip["msg"] = data["msg"].DeepClone();
                room.ToAll("setTipMsg", tip, seat);
                break;
            case "reqDestroyRoom": room.RequestDestroy(seat); break;
            case "respDestroyRoom": room.Respond(seat, (bool)data["ok"]); break;
            case "destroyGame":
                if (room.Owner == conn.Uid && !room.Started) room.Destroy();
                break;
            case "reqPlayerExitRoom":
                if (room.Started) break;
                room.Seats[seat] = null;
                room.ToAll("setPlayerExitRoom", new JsonObject { ["playerIndex"] = seat + 1 });
                break;
        }
    }

    void Join(Conn conn)
    {
        int seat = SeatOf(conn.Uid);
        if (seat >= 0)
        {
            Seats[seat].Conn = conn;
            conn.Send("setPlayerReconnectInfo", Snapshot(seat));
            conn.Send("joinRoom", JoinReply(seat));
            ToAll("setPlayerOnline", new JsonObject { ["playerIndex"] = seat + 1 }, seat);
            if (Requester >= 0)
            {
                JsonArray ok = new JsonArray(Agreed.Where(i => i != Requester).Select(i => (JsonNode)new JsonObject { ["name"] = Seats[i].Account.Name }).ToArray());
                conn.Send("reqForDestroyInfo", new JsonObject { ["repPlayer"] = Seats[Requester].Account.Name, ["okIdx"] = ok });
            }
            return;
        }
        seat = Array.IndexOf(Seats, null);
        if (seat < 0)
        {
            conn.Send("joinRoom", null, 101);
            return;
        }
        Seats[seat] = new Seat { Account = Lobby.ByUid[conn.Uid], Conn = conn, Ip = conn.Ip };
        conn.Send("joinRoom", JoinReply(seat));
        ToAll("setNewPlayer", new JsonObject { ["playerIndex"] = seat + 1, ["playerInfo"] = Info(seat) }, seat);
    }

    JsonObject JoinReply(int seat)
    {
        JsonObject players = new JsonObject();
        for (int i = 0; i < 3; i++)
        {
            if (Seats[i] != null) players[(i + 1).ToString()] = Info(i);
        }
        return new JsonObject { ["isTheOwner"] = Seats[seat].Account.Uid == Owner, ["players"] = players, ["totalRound"] = Program.Rounds };
    }

    JsonObject Snapshot(int seat)
    {
        JsonObject players = new JsonObject();
        for (int i = 0; i < 3; i++)
        {
            if (Seats[i] == null) continue;
            players[(i + 1).ToString()] = new JsonObject
            {
                ["info"] = Info(i), ["integral"] = Seats[i].Integral,
                ["cards"] = i == seat && Playing ? Grouped(Seats[i].Hand) : new JsonArray(), ["isNotBomb"] = false
            };
        }
        JsonObject snap = new JsonObject
        {
            ["playerIndex"] = seat + 1, ["isTheOwner"] = Seats[seat].Account.Uid == Owner,
            ["totalRound"] = Program.Rounds, ["round"] = Round, ["players"] = players
        };
        if (Playing)
        {
            snap["playCardPlayerIndex"] = LastPlayer + 1;
            snap["curPokers"] = LastPlay == null ? new JsonObject() : (JsonObject)LastPlay.DeepClone();
            snap["curPlay"] = Turn + 1;
            snap["isFrist"] = IsFirst;
        }
        return snap;
    }

    void SetReady(int seat)
    {
        Seats[seat].Conn.Send("playerReadyOk", null);
        if (Seats[seat].Ready) return;
        Seats[seat].Ready = true;
        ToAll("setPlayerReady", new JsonObject { ["playerIndex"] = seat + 1 });
        if (!Started && Seats.All(s => s != null && s.Ready)) StartRound();
    }

    void StartRound()
    {
        Started = Playing = IsFirst = true;
        Round++;
        LastPlay = null;
        List<(int rank, string suit)> deck = new List<(int, string)>();
        for (int rank = 1; rank <= 13; rank++)
        {
            foreach (string suit in Suits)
            {
                if (rank != 1 || suit != "plum") deck.Add((rank, suit));
            }
        }
        // With a seed, every room's deal of a given round is the same: a test knows its hands.
        Random random = Program.Seed == null ? Program.Random : new Random(Program.Seed.Value + Round);
        deck = deck.OrderBy(c => random.Next()).ToList();
        int dealt = Math.Min(Program.HandSize, 17) * 3;
        int red3 = deck.IndexOf((3, "red"));
        if (red3 >= dealt) (deck[0], deck[red3]) = (deck[red3], deck[0]);
        for (int i = 0; i < 3; i++)
        {
            Seats[i].Hand = deck.Skip(i * dealt / 3).Take(dealt / 3).ToList();
            Seats[i].Continued = false;
            if (Seats[i].Hand.Contains((3, "red"))) Turn = LastPlayer = i;
        }
        for (int i = 0; i < 3; i++)
        {
            Seats[i].Conn?.Send("setCards", new JsonObject { ["cards"] = Grouped(Seats[i].Hand) }, 0, new JsonObject { ["isFrist"] = true });
        }
        ToAll("setRoomInfo", new JsonObject { ["totalRound"] = Program.Rounds, ["round"] = Round });
        ToAll("setPlayCardPlayer", new JsonObject { ["playerIndex"] = Turn + 1, ["isFrist"] = true });
    }

    /// <summary>The play type code by which the client picks its sound and effect.</summary>
    static int PlayType(List<int> counts, int firstRank, int total)
    {
        if (total == 1) return 107;
        if (counts.Count == 1 && total == 2) return 106;
        if (counts.Count == 1 && total == 3) return firstRank == 1 ? 105 : 108;
        if (counts.Count == 1 && total == 4) return 105;
        if (counts.All(n => n == 1) && total >= 5) return 100;
        if (counts.All(n => n == 2)) return 101;
        if (counts.Contains(4)) return 103;
        return counts.Count(n => n == 3) >= 2 ? 102 : 104;
    }

    void Play(int seat, JsonObject playCards)
    {
        if (!Playing || seat != Turn) return;
        JsonArray cards = (JsonArray)playCards["cards"];
        List<int> counts = new List<int>();
        foreach (JsonObject entry in cards)
        {
            int rank = (int)entry["type"];
            counts.Add((int)entry["num"]);
            foreach (string suit in Suits)
            {
                if ((int)entry[suit] != 0) Seats[seat].Hand.Remove((rank, suit));
            }
        }
        int num = (int)playCards["num"];
        LastPlay = new JsonObject { ["cards"] = cards.DeepClone(), ["num"] = num };
        LastPlayer = seat;
        IsFirst = false;
        ToAll("setPlayedCard", new JsonObject
        {
            ["playerIndex"] = seat + 1, ["cards"] = cards.DeepClone(), ["num"] = num,
            ["playCardType"] = PlayType(counts, cards.Count > 0 ? (int)cards[0]["type"] : 0, num)
        });
        int left = Seats[seat].Hand.Count;
        if (left == 1 || left == 2) ToAll("setPlayerMark", new JsonObject { ["playerIndex"] = seat + 1, ["mark"] = left });
        if (left == 0)
        {
            Settle(seat);
            return;
        }
        Turn = (seat + 1) % 3;
        ToAll("setPlayCardPlayer", new JsonObject { ["playerIndex"] = Turn + 1, ["isFrist"] = false });
    }

    void Pass(int seat)
    {
        if (!Playing || seat != Turn) return;
        ToAll("setPlayedCard", new JsonObject { ["playerIndex"] = seat + 1 });
        Turn = (seat + 1) % 3;
        if (Turn == LastPlayer) LastPlay = null;
        ToAll("setPlayCardPlayer", new JsonObject { ["playerIndex"] = Turn + 1, ["isFrist"] = false });
    }

    void Settle(int winner)
    {
        Playing = false;
        bool last = Round >= Program.Rounds;
        int won = 0;
        for (int i = 0; i < 3; i++)
        {
            int left = Seats[i].Hand.Count;
            won += left;
            Seats[i].Integral -= left;
            Seats[i].LeftTotal += left;
            Seats[i].Account.TotalGame++;
        }
        Seats[winner].Integral += won;
        Seats[winner].Account.WinGame++;
        JsonObject players = new JsonObject();
        for (int i = 0; i < 3; i++)
        {
            Seat s = Seats[i];
            int left = s.Hand.Count;
            players[(i + 1).ToString()] = new JsonObject
            {
                ["integral"] = s.Integral,
                ["userInfo"] = new JsonObject { ["name"] = s.Account.Name, ["headpic"] = s.Account.Headpic },
                ["cards"] = new JsonObject { ["num"] = i == winner ? won : left, ["cards"] = Grouped(s.Hand) },
                ["tempintegarl"] = i == winner ? won : -left, ["bombIntegarl"] = 0, ["dischargeWaterNum"] = 0, ["isOffTwo"] = false,
                ["totalBomb"] = 0, ["totalCoverBomb"] = 0, ["totalCatchPock"] = 0, ["totalCoverCatchPock"] = 0,
                ["totalSurplusCardNum"] = s.LeftTotal, ["isCreateRoom"] = s.Account.Uid == Owner
            };
        }
        ToAll("setSettlement", new JsonObject { ["isLastRound"] = last, ["players"] = players });
        if (!last) return;
        JsonObject names = new JsonObject();
        for (int i = 0; i < 3; i++) names[(i + 1).ToString()] = new JsonObject { ["name"] = Seats[i].Account.Name, ["integral"] = Seats[i].Integral };
        string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        foreach (Seat s in Seats) s.Account.Reports.Add(new JsonObject { ["roomId"] = Id, ["time"] = time, ["players"] = names.DeepClone() });
        Rooms.Remove(Id);
    }

    void Continue(int seat)
    {
        if (Playing) return;
        Seats[seat].Continued = true;
        if (Seats.All(s => s.Continued)) StartRound();
    }

    void RequestDestroy(int seat)
    {
        Requester = seat;
        Agreed = new HashSet<int> { seat };
        ToAll("setRoomReqForDestroy", new JsonObject { ["playerIndex"] = seat + 1 });
    }

    void Respond(int seat, bool ok)
    {
        if (Requester < 0) return;
        ToAll("setPlayerRespRoomReqForDestroy", new JsonObject { ["playerIndex"] = seat + 1, ["ok"] = ok });
        if (!ok)
        {
            Requester = -1;
            return;
        }
        Agreed.Add(seat);
        if (Agreed.Count == 3) Destroy();
    }

    void Destroy()
    {
        ToAll("setRoomDestroy", new JsonObject());
        Rooms.Remove(Id);
    }

    /// <summary>A seated uid's room socket closed: the others see it offline.</summary>
    public static void Closed(Conn conn)
    {
        Room room = Of(conn.Uid);
        if (room == null) return;
        int seat = room.SeatOf(conn.Uid);
        if (room.Seats[seat].Conn != conn) return;
        room.Seats[seat].Conn = null;
        room.ToAll("setPlayerOffline", new JsonObject { ["playerIndex"] = seat + 1 });
    }
}
