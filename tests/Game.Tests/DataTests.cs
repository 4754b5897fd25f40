/*
 * Tests the game's data helpers without a server. It covers grouping card components by rank and
 * turning the groups into send-ready tables, and expanding server card groups into single cards.
 * It also covers reading responses, formatting time spans, zero-delay timers run by Engine.Step,
 * gzip, the HashtableEx readers and the MiniJson extensions. Cards are built as GameObjects
 * holding a Card component, so grouping reads the fields that SetCardData fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Assets.Script.Net.response;
using UnityEngine;
using Xunit;

public class DataTests
{
    static Transform CardObject(string point, string color)
    {
        GameObject go = new GameObject("card", typeof(Card));
        go.GetComponent<Card>().SetCardData(point, color);
        return go.transform;
    }

    [Fact]
    public void CardComponentsAreGroupedByRank()
    {
        List<Transform> hand = new List<Transform> { CardObject("5", "red"), CardObject("9", "plum"), CardObject("5", "black"), CardObject("5", "black") };
        ArrayList grouped = DataDealScript.CardsDataToTable(hand);
        // Groups keep first-seen order, fives before nines. Suit entries act as flags: two black
        // fives still give black 1, while num counts all three fives.
        Assert.Equal(2, grouped.Count);
        HashtableEx fives = (HashtableEx)grouped[0];
        Assert.Equal("5", fives.GetString("type"));
        Assert.Equal(3, fives.GetInt("num"));
        Assert.Equal(1, fives.GetInt("red"));
        Assert.Equal(1, fives.GetInt("black"));
        Assert.Equal(0, fives.GetInt("plum"));
        // The converted table carries numbers, so the nines' type string "9" becomes the int 9.
        Hashtable sent = (Hashtable)DataDealScript.HashtableExConverToHashTable(grouped)[1];
        Assert.Equal(9, sent["type"]);
        Assert.Equal(1, sent["plum"]);
        Assert.Equal(1, sent["num"]);
    }

    [Fact]
    public void ServerCardsBecomeOneCardPerSuitFlag()
    {
        ArrayList server = "[{\"type\":3,\"red\":1,\"black\":0,\"block\":1,\"plum\":1,\"num\":3},{\"type\":7,\"red\":1,\"black\":0,\"block\":0,\"plum\":0,\"num\":0},{\"type\":1,\"red\":0,\"black\":1,\"block\":0,\"plum\":0,\"num\":1}]".arrayListFromJson();
        List<GlobalDataScript.ServerCardsDataStruct> cards = DataDealScript.CardsDataDeal(server);
        // Each group yields one card per suit flag, red, block and plum before black in this case.
        // Type 7 has a red flag but num 0, so it gives no card.
        Assert.Equal(new[] { "red3", "block3", "plum3", "black1" }, cards.ConvertAll(c => c.type + c.cardPoint).ToArray());
    }

    [Fact]
    public void ResponsesReadKeyCodeAndTable()
    {
        AbsResponse r = new AbsResponse("{\"mod\":\"api\",\"act\":\"joinRoom\",\"code\":52,\"data\":{\"roomId\":123456}}");
        Assert.Equal("api_joinRoom", r.key);
        Assert.Equal(AbsResponse.ENTERROOM, r.key);
        Assert.Equal(52, r.code);
        Assert.Equal(123456, r.table.GetInt("roomId"));
        // Data that is a list rather than an object leaves an empty table, and an empty message
        // reports code 9999.
        Assert.Equal(0, new AbsResponse("{\"mod\":\"api\",\"act\":\"x\",\"data\":[1]}").table.GetCount());
        AbsResponse empty = new AbsResponse("");
        Assert.Equal(9999, empty.code);
        Assert.Equal("open", new AbsResponse { key = "open" }.key);
        Assert.Equal(9, new LoginResponse("{\"code\":0,\"data\":{\"uid\":9,\"game_server\":\"ws://x\"}}").uid);
    }

    [Fact]
    public void TimeTextsRoundAsWritten()
    {
        // Texts round up. 90.5 s is 1.5 minutes and shows as 2分, and one second past an hour or a
        // day gives 2小时 or 2天.
        Assert.Equal("2分", Timer2.TimeTools(90500));
        Assert.Equal("59秒", Timer2.TimeTools(59000));
        Assert.Equal("2小时", Timer2.TimeTools(3601000));
        Assert.Equal("2天", Timer2.TimeTools(86401000));
        // 3725 s is 1 h 2 min 5 s, written without padding. A day adds a leading field, and under
        // a minute only the seconds show.
        Assert.Equal("1:2:5", Timer2.TimeTools2(3725000));
        Assert.Equal("1:0:0:1", Timer2.TimeTools2(86401000));
        Assert.Equal("42", Timer2.TimeTools2(42000));
    }

    [Fact]
    public void TimerEventsFireOnTheFrameLoop()
    {
        // A Timer2 component must exist for AddEvent callbacks to run on Engine.Step.
        new GameObject("timer", typeof(Timer2));
        int fired = 0, unscaled = 0;
        object got = null;
        Timer2.AddEvent(0f, () => fired++);
        Timer2.AddEvent(0f, o => got = o, "arg");
        Timer2.AddEventUnscaleTime(0f, () => unscaled++);
        for (int i = 0; i < 10; i++)
        {
            System.Threading.Thread.Sleep(2);
            Engine.Step();
        }
        // Ten steps run, yet each zero-delay event must have fired exactly once, not once per
        // step.
        Assert.Equal(1, fired);
        Assert.Equal("arg", got);
        Assert.Equal(1, unscaled);
    }

    [Fact]
    public void GZipRoundTrip()
    {
        byte[] data = Encoding.UTF8.GetBytes("老麻子 round trip " + new string('x', 500));
        byte[] packed = GZip.Compress(data);
        // The 500 repeated x's make the input compressible, so the packed form is shorter, and
        // CompressData is the call that restores it.
        Assert.True(packed.Length < data.Length);
        Assert.Equal(data, GZip.CompressData(packed));
    }

    [Fact]
    public void HashtableExReaders()
    {
        HashtableEx t = new HashtableEx("{\"list\":[1,2],\"map\":{\"a\":\"b\"},\"text\":\"x\"}".hashtableFromJson());
        Assert.Equal(2, t.GetList("list").Count);
        Assert.Null(t.GetList("text"));
        Assert.Null(t.GetList("missing"));
        Assert.Equal("b", t.GetMapEx("map").GetString("a"));
        // A missing map gives an empty table, not null as GetList does.
        Assert.Equal(0, t.GetMapEx("missing").GetCount());
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes 1.5 as 1,5, so reading back 1.5 shows that the stored vector text
        // does not follow the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        t.SetVector3("v", new Vector3(1.5f, 2, 3));
        Vector3 v = t.GetVector3("v");
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(1.5f, v.x);
        Assert.Equal(3f, v.z);
        t.SetVector2("w", new Vector2(4, 5));
        Assert.Equal(5f, t.GetVector2("w").y);
        // Reading a Vector2 entry as a Vector4 gives zero.
        Assert.Equal(Vector4.zero, t.GetVector4("w"));
    }

    [Fact]
    public void MiniJsonExtensionsRoundTrip()
    {
        Hashtable h = new Hashtable { { "roomId", 7 }, { "ok", true }, { "name", "名字" }, { "list", new ArrayList { 1, "a" } } };
        Hashtable back = h.toJson().hashtableFromJson();
        // Numbers come back from JSON as double, so 7 returns as 7.0.
        Assert.Equal(7.0, back["roomId"]);
        Assert.Equal(true, back["ok"]);
        Assert.Equal("名字", back["name"]);
        Assert.Equal("a", ((ArrayList)back["list"])[1]);
        Assert.Equal("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson());
        // An object read as a list, a list read as an object, and text that is not JSON all give
        // null.
        Assert.Null("{\"a\":1}".arrayListFromJson());
        Assert.Null("[1]".hashtableFromJson());
        Assert.Null("not json".hashtableFromJson());
    }
}
