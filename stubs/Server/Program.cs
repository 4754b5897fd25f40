// Stand-in for the game's servers: the HTTP login, the login socket, the room
// socket and the feedback address, on 127.0.0.1. State lives in memory. It deals, keeps turns,
// relays and scores plainly; it checks no play (the client's own rules do).
//   dotnet run --project stubs/Server -- [--port 7009] [--cards 5] [--rounds 8] [--seed N] [--hand 17]
// "drop UID" on standard input closes that uid's sockets (a network break).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

static class Program
{
    public static int Port, StartCards, Rounds, HandSize;
    public static Random Random = new Random();
    public static int? Seed;
    public static readonly object Lock = new object();

    static void Main(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        IConfiguration config = builder.Configuration;
        Port = config.GetValue("port", 7009);
        StartCards = config.GetValue("cards", 5);
        Rounds = config.GetValue("rounds", 8);
        HandSize = config.GetValue("hand", 17);
        string seed = config["seed"];
        if (seed != null) Seed = int.Parse(seed);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls("http://127.0.0.1:" + Port);
        WebApplication app = builder.Build();
        app.UseWebSockets();
        app.MapGet("/", (string act, string openid) => Lobby.HttpLogin(openid));
        app.MapGet("/gymj/admin/index.php/Admin/Feedback/feedback/openid/{uid}/content/{**text}", (string uid, string text) => Lobby.Feedback(uid, text));
        app.Map("/login", context => Serve(context, "login"));
        app.Map("/room", context => Serve(context, "room"));
        new Thread(ReadCommands) { IsBackground = true }.Start();
        Console.WriteLine("server on 127.0.0.1:" + Port);
        app.Run();
    }

    static void ReadCommands()
    {
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ');
            int uid;
            if (parts.Length == 2 && parts[0] == "drop" && int.TryParse(parts[1], out uid))
            {
                Conn[] conns;
                lock (Lock) conns = Conn.All.Where(c => c.Uid == uid).ToArray();
                foreach (Conn c in conns) c.Socket.Abort();
                Console.WriteLine("dropped " + uid + " (" + conns.Length + " sockets)");
            }
        }
    }

    static async Task Serve(HttpContext context, string kind)
    {
        if (!context.WebSockets.IsWebSocketRequest)
        {
            context.Response.StatusCode = 400;
            return;
        }
        int uid = int.Parse(context.Request.Query["uid"]);
        Conn conn = new Conn(await context.WebSockets.AcceptWebSocketAsync(), uid, context.Connection.RemoteIpAddress.ToString());
        lock (Lock) Conn.All.Add(conn);
        Task writer = conn.WriteLoop();
        byte[] buffer = new byte[16384];
        StringBuilder message = new StringBuilder();
        try
        {
            while (true)
            {
                WebSocketReceiveResult r = await conn.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close) break;
                message.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
                if (!r.EndOfMessage) continue;
                JsonObject request = JsonNode.Parse(message.ToString()) as JsonObject;
                message.Clear();
                lock (Lock)
                {
                    try
                    {
                        if (kind == "login") Lobby.Handle(conn, request);
                        else Room.Handle(conn, request);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("request " + request + ": " + e);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        lock (Lock)
        {
            Conn.All.Remove(conn);
            if (kind == "room") Room.Closed(conn);
        }
        conn.Out.Writer.TryComplete();
        await writer;
    }
}

/// <summary>One socket; sends are queued and written in order by its own loop.</summary>
class Conn
{
    public static List<Conn> All = new List<Conn>();
    public WebSocket Socket;
    public int Uid;
    public string Ip;
    public Channel<string> Out = Channel.CreateUnbounded<string>();

    public Conn(WebSocket socket, int uid, string ip)
    {
        Socket = socket;
        Uid = uid;
        Ip = ip;
    }

    public void Send(string act, JsonObject data, int code = 0, JsonObject top = null)
    {
        JsonObject message = top ?? new JsonObject();
        message["mod"] = "api";
        message["act"] = act;
        message["code"] = code;
        message["data"] = data ?? new JsonObject();
        Out.Writer.TryWrite(message.ToJsonString());
    }

    public async Task WriteLoop()
    {
        try
        {
            await foreach (string text in Out.Reader.ReadAllAsync())
            {
                await Socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
            }
        }
        catch (Exception)
        {
        }
    }
}

class Account
{
    public int Uid, Cards, TotalGame, WinGame;
    public string Name = "", Headpic = "", Sex = "1";
    public List<JsonObject> Reports = new List<JsonObject>();
}

/// <summary>The login server: accounts, room cards, room numbers, records.</summary>
static class Lobby
{
    public static Dictionary<string, Account> ByOpenid = new Dictionary<string, Account>();
    public static Dictionary<int, Account> ByUid = new Dictionary<int, Account>();
    public static List<string> Feedbacks = new List<string>();

    public static IResult HttpLogin(string openid)
    {
        lock (Program.Lock)
        {
            if (string.IsNullOrEmpty(openid))
            {
                return Results.Text("{\"code\":1,\"data\":{}}", "application/json");
            }
            Account a;
            if (!ByOpenid.TryGetValue(openid, out a))
            {
                a = new Account { Uid = ByUid.Count + 1, Cards = Program.StartCards, Name = openid };
                ByOpenid[openid] = a;
                ByUid[a.Uid] = a;
            }
            JsonObject data = new JsonObject { ["uid"] = a.Uid, ["game_server"] = "ws://127.0.0.1:" + Program.Port + "/login?uid=" + a.Uid };
            return Results.Text(new JsonObject { ["code"] = 0, ["data"] = data }.ToJsonString(), "application/json");
        }
    }

    public static IResult Feedback(string uid, string text)
    {
        lock (Program.Lock) Feedbacks.Add(uid + ": " + text);
        Console.WriteLine("feedback from " + uid + ": " + text);
        return Results.Text("{\"code\":0}", "application/json");
    }

    public static void Handle(Conn conn, JsonObject request)
    {
        Account a = ByUid[conn.Uid];
        string route = (string)request["mod"] + "/" + (string)request["act"];
        JsonObject data = request["data"] as JsonObject ?? new JsonObject();
        Room room;
        switch (route)
        {
            case "user/login":
                a.Name = (string)data["name"] ?? a.Name;
                a.Headpic = (string)data["headpic"] ?? "";
                a.Sex = data["sex"] == null ? "1" : data["sex"].ToString();
                room = Room.Of(a.Uid);
                conn.Send("login", new JsonObject
                {
                    ["status"] = new JsonObject { ["card"] = a.Cards },
                    ["notice"] = "Welcome to the table.",
                    ["chargeContacts"] = "Ask the room owner for room cards.",
                    ["marks"] = new JsonObject { ["room"] = room == null ? 0 : room.Id }
                });
                break;
            case "laomazi/createGame":
                if (a.Cards <= 0)
                {
                    conn.Send("createGame", null, 50);
                    break;
                }
                if (Room.Rooms.Values.Any(r => r.Owner == a.Uid))
                {
                    conn.Send("createGame", null, 56);
                    break;
                }
                room = Room.Create(a.Uid);
                a.Cards--;
                conn.Send("createGame", new JsonObject { ["roomId"] = room.Id });
                conn.Send("roomCardStatus", new JsonObject { ["totalCard"] = a.Cards });
                break;
            case "laomazi/joinRoom":
                int roomId = (int)data["roomId"];
                if (!Room.Rooms.ContainsKey(roomId))
                {
                    conn.Send("joinRoom", null, 52);
                    break;
                }
                conn.Send("joinRoom", new JsonObject { ["laomaziServer"] = "http://127.0.0.1:" + Program.Port + "/room?uid=" + a.Uid, ["roomId"] = roomId });
                break;
            case "user/getRecord":
                conn.Send("sendRecordMsg", new JsonObject { ["reports"] = new JsonArray(a.Reports.Select(r => r.DeepClone()).ToArray()) });
                break;
            case "user/getPlayerInfo":
                conn.Send("sendPlayerInfoMsg", new JsonObject
                {
                    ["data"] = new JsonObject { ["totalGame"] = a.TotalGame, ["winGame"] = a.WinGame },
                    ["uid"] = a.Uid,
                    ["headpic"] = a.Headpic
                });
                break;
        }
    }
}
