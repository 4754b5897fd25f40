using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>The table's jobs: three hosts against the server stand-in ("--seed 1 --hand 3": see Table).</summary>
public class TableJobs
{
    static string Seat(string screen, string seat)
    {
        // Cuts one seat's subtree from a screen: after the line with the seat name at four spaces,
        // each following line indented six spaces or more.
        return Regex.Match(screen, "\n    " + seat + "\n((?:      .*\n)*)").Groups[1].Value;
    }

    [Fact]
    public void SeatsAndReady()
    {
        using (Table t = new Table(deal: false))
        {
            // With deal false only bob joins; waiting for his name means the owner's screen has
            // both seats.
            string owner = t.Seats[0].WaitFor("PlayerName \"bob");
            Assert.Contains("PlayerName \"ann" + t.Tag, Seat(owner, "Player_D"));
            Assert.Contains("PlayerName \"bob" + t.Tag, Seat(owner, "Player_R"));
            Assert.Contains("preparePic", Seat(owner, "Player_R"));
            // Only the owner's screen has the jiesan button; a guest gets tuichu instead.
            Assert.Contains("jiesan [b]", owner);
            Assert.Contains("roomID \"房间号:" + t.Room, owner);
            string guest = t.Seats[1].Show();
            Assert.Contains("PlayerName \"ann" + t.Tag, Seat(guest, "Player_L"));
            Assert.Contains("tuichu [b]", guest);
            Assert.DoesNotContain("jiesan", guest);
            // The guest's view of ann has no head image.
            Assert.DoesNotContain("head <", Seat(guest, "Player_L"));
        }
    }

    [Fact]
    public void ANewcomerInTheFirstSecondsIsSeatedFromOnesOwnSeat()
    {
        using (Table t = new Table(deal: false, join: false))
        {
            // join false leaves both guests outside; bob enters first and waits for the
            // inventFriends button, so cat joins while the room is new.
            Table.Dial(t.Seats[1], t.Room);
            t.Seats[1].WaitFor("inventFriends [b]");
            Table.Dial(t.Seats[2], t.Room);
            Assert.Contains("PlayerName \"cat" + t.Tag, Seat(t.Seats[1].WaitFor("PlayerName \"cat"), "Player_R"));
        }
    }

    [Fact]
    public void TheDeal()
    {
        using (Table t = new Table())
        {
            // All three hosts connect from the same address, and the third seat gets a tip about
            // matching IPs.
            Assert.Contains("他们的IP相同", t.Seats[2].WaitFor("TipPanel(Clone)"));
            Thread.Sleep(500);
            // Seed 1 deals these hands; the card order on screen is checked too.
            Assert.Equal(new[] { "red3", "block3", "plum12" }, Table.Hand(t.Seats[0].Show()));
            Assert.Equal(new[] { "red6", "black6", "red11" }, Table.Hand(t.Seats[2].Show()));
            // Of two rounds, one remains while the first is played.
            Assert.Contains("surplusRound \"剩1局\"", t.Seats[1].Show());
        }
    }

    [Fact]
    public void TheTurn()
    {
        using (Table t = new Table())
        {
            // ann leads, so hint is offered but passing is not.
            string mine = Seat(t.Seats[0].WaitFor("OnClickOutCardButton [b]"), "Player_D");
            Assert.Contains("OnClickHintButton [b]", mine);
            Assert.DoesNotContain("OnClickNoOutCardButton", mine);
            // Reads ann's clock on bob's screen twice, 2.1 seconds apart; it must have counted
            // down.
            int before = int.Parse(Regex.Match(Seat(t.Seats[1].Show(), "Player_L"), "clockObj\n *text \"([0-9]+)\"").Groups[1].Value);
            Thread.Sleep(2100);
            int after = int.Parse(Regex.Match(Seat(t.Seats[1].Show(), "Player_L"), "clockObj\n *text \"([0-9]+)\"").Groups[1].Value);
            Assert.True(after < before, before + " then " + after);
            Assert.DoesNotContain("OnClickOutCardButton", t.Seats[1].Show());
        }
    }

    [Fact]
    public void SelectAndPlay_ARefusedPlayShowsItsTip()
    {
        using (Table t = new Table())
        {
            Host ann = t.Seats[0];
            ann.WaitFor("OnClickOutCardButton [b]");
            Thread.Sleep(500);
            // Index 2 is plum12; hovering raises it, shown as body at @0,15.
            ann.Send("hover Canvas/playerList/Player_D/shoupaiBox/2");
            Assert.Contains("body @0,15", ann.Show());
            ann.Send("click OnClickOutCardButton");
            // A lone 12 as the first play is refused with a tip, in line with the judge test that
            // a first play must hold the red 3.
            Assert.Contains("当前牌型不符合规则", ann.WaitFor("CardsTip(Clone)"));
            // Hovering a raised card lowers it again.
            ann.Send("hover Canvas/playerList/Player_D/shoupaiBox/2");
            Assert.DoesNotContain("@0,15", ann.Show());
            t.Act(0, "red3", "block3");
            Assert.Equal(new[] { "plum12" }, Table.Hand(ann.Show()));
            // bob sees ann's two played cards on her seat.
            Assert.Equal(2, Regex.Matches(Seat(t.Seats[1].Show(), "Player_L"), "OutCardPrefab").Count);
        }
    }

    [Fact]
    public void Pass_TheMustPlayRuleRefusesIt()
    {
        // Seed 40 gives a deal where cat's pass after bob's 13 is refused and cat holds red1.
        using (Table t = new Table("--seed 40 --hand 3 --rounds 2"))
        {
            t.Act(0, "red3");
            t.Act(1, "red13");
            t.Act(2, "pass");
            Assert.Contains("您当前必须出A", t.Seats[2].WaitFor("CardsTip(Clone)"));
            // After the refusal the pass button is still shown and it is still cat's turn.
            Assert.Contains("OnClickNoOutCardButton [b]", t.Seats[2].Show());
            t.Act(2, "red1");
            t.Act(0, "pass");
            // ann's pass shows on bob's left seat and the turn moves to bob.
            Assert.Contains("buchu(Clone)", Seat(t.Seats[1].WaitFor("buchu(Clone)"), "Player_L"));
            Assert.Contains("OnClickOutCardButton [b]", t.Seats[1].Show());
        }
    }

    [Fact]
    public void HintStepsThroughSuggestions_WithNoneItPasses()
    {
        using (Table t = new Table())
        {
            t.Act(0, "red3");
            Host bob = t.Seats[1];
            bob.WaitFor("OnClickOutCardButton [b]");
            bob.Send("click OnClickHintButton");
            // The first hint raises bob's 4.
            Assert.Contains("body @0,15\n            suit <red>\n            point <red4>", bob.Show().Replace("\r", ""));
            bob.Send("click OnClickHintButton");
            string screen = bob.Show().Replace("\r", "");
            Assert.Contains("body @0,15\n            suit <block>\n            point <red9>", screen);
            // The second hint lowers the 4 and raises the 9, so exactly one card is up.
            Assert.Single(Regex.Matches(screen, "@0,15"));
            // A third hint and a play; then cat's hint finds nothing and counts as a pass, seen on
            // ann's left.
            bob.Send("click OnClickHintButton");
            bob.Send("click OnClickOutCardButton");
            t.Act(2, "hint");
            Assert.Contains("buchu(Clone)", Seat(t.Seats[0].WaitFor("buchu(Clone)"), "Player_L"));
        }
    }

    [Fact]
    public void PlaysAndPassesShowOnTheirSeats()
    {
        using (Table t = new Table())
        {
            t.Act(0, "red3", "block3");
            t.Act(1, "pass");
            // cat sees bob's pass on its left and ann's 3s on its right.
            string cat = t.Seats[2].WaitFor("buchu(Clone)");
            Assert.Contains("buchu(Clone)", Seat(cat, "Player_L"));
            Assert.Contains("point <red3>", Seat(cat, "Player_R"));
        }
    }

    [Fact]
    public void DeclaredCards()
    {
        using (Table t = new Table())
        {
            t.Act(0, "red3", "block3");
            // ann is down to one card; both others show the mark count 1 on her seat, and bob gets
            // the tip.
            string bob = t.Seats[1].WaitFor("已有玩家报单");
            Assert.Contains("markNumText \"1\"", Seat(bob, "Player_L"));
            Assert.Contains("markNumText \"1\"", Seat(t.Seats[2].Show(), "Player_R"));
        }
    }

    [Fact]
    public void RoundSettlementAndContinue()
    {
        using (Table t = new Table())
        {
            t.PlayFirstRound();
            // In the first round cat goes out, scoring 4 against ann's -1 as shown on ann's seats.
            string ann = t.Seats[0].WaitFor("PaneldanjuResultItem(Clone)");
            Assert.Equal(3, Regex.Matches(ann, "PaneldanjuResultItem\\(Clone\\)").Count);
            Assert.Contains("score \"积分:+4\"", ann);
            Assert.Contains("yuPai \"赢牌:4\"", ann);
            Assert.Contains("score \"-1\"", Seat(ann, "Player_D"));
            Assert.Contains("score \"4\"", Seat(ann, "Player_L"));
            Thread.Sleep(300);
            // Head icons are gone from ann's screen while the results are shown.
            Assert.DoesNotContain("headIcon <", t.Seats[0].Show());
            // Every seat presses continue before the second deal; ann's new hand is red3, red7,
            // block9.
            foreach (Host h in t.Seats) h.Send("click ContinueGame");
            t.Seats[0].WaitFor("point <red7>");
            Thread.Sleep(500);
            Assert.Equal(new[] { "red3", "red7", "block9" }, Table.Hand(t.Seats[0].Show()));
        }
    }

    [Fact]
    public void FinalSettlement()
    {
        using (Table t = new Table("--seed 1 --hand 3 --rounds 1"))
        {
            t.PlayFirstRound();
            // With one round the results lead to the total settlement button.
            string ann = t.Seats[0].WaitFor("zongjiesuanBtn [b]");
            Assert.Equal(3, Regex.Matches(ann, "PaneldanjuResultItem\\(Clone\\)").Count);
            t.Seats[0].Send("click zongjiesuanBtn");
            ann = t.Seats[0].WaitFor("PanelAllResultItem(Clone)");
            Assert.Equal(3, Regex.Matches(ann, "PanelAllResultItem\\(Clone\\)").Count);
            Assert.Contains("yuPai \"x 3\"", ann);
            // Of the three final rows, exactly one carries the owner mark.
            Assert.Single(Regex.Matches(ann, "fangzhuImage"));
            // Closing takes ann back to the main scene, while bob still has his own settlement to
            // see.
            t.Seats[0].Send("click CloseButton");
            t.Seats[0].WaitFor("OnClickCreateRoomButton");
            t.Seats[1].WaitFor("zongjiesuanBtn [b]");
            t.Seats[1].Send("click zongjiesuanBtn");
            t.Seats[1].WaitFor("PanelAllResultItem(Clone)");
            // On bob's final panel, ContinueGame closes it.
            t.Seats[1].Send("click ContinueGame");
            t.Seats[1].WaitFor("PanelAllResultItem(Clone)", gone: true);
        }
    }

    [Fact]
    public void Chat()
    {
        using (Table t = new Table())
        {
            Host ann = t.Seats[0];
            ann.Send("click OnClickPlaySoundButton");
            ann.WaitFor("PanelSound(Clone)");
            // btnClick 3 sends a preset phrase that bob sees on his left seat.
            ann.Send("click btnClick 3");
            Assert.Contains("chatText \"你这个牌出的太美气了！\"", Seat(t.Seats[1].WaitFor("太美气了"), "Player_L"));
            ann.Send("click OnClickPlaySoundButton");
            ann.WaitFor("PanelSound(Clone)");
            // A 44-character message: one's own bubble keeps its first 36 characters, while cat's
            // shows 26 and an ellipsis.
            string text = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGH";
            ann.Send("type inputText " + text);
            ann.Send("click OnClickSnedBtn");
            Assert.Contains("chatText \"" + text.Substring(0, 36) + "\"", Seat(ann.WaitFor("chatText \"0123"), "Player_D"));
            Assert.Contains("chatText \"" + text.Substring(0, 26) + "...\"", Seat(t.Seats[2].WaitFor("..."), "Player_R"));
        }
    }

    [Fact]
    public void DissolveVote_RefusedThenAgreed()
    {
        using (Table t = new Table())
        {
            t.Seats[0].Send("click endRoomBtn");
            foreach (Host h in t.Seats) h.WaitFor("PanelDissmissRoom(Clone)");
            // The seat that asked to dissolve gets no agree button.
            Assert.DoesNotContain("OnClickAgreeButton", t.Seats[0].Show());
            t.Seats[1].Send("click OnClickRefuseButton");
            Assert.Contains("拒绝解散", t.Seats[2].WaitFor("拒绝解散"));
            // After a refusal the vote panel closes on its own within 6.5 seconds.
            Thread.Sleep(6500);
            Assert.DoesNotContain("PanelDissmissRoom", t.Seats[2].Show());
            t.Seats[0].Send("click endRoomBtn");
            t.Seats[1].WaitFor("OnClickAgreeButton [b]");
            t.Seats[1].Send("click OnClickAgreeButton");
            // Once both others agree, every seat is back in the main scene.
            t.Seats[2].WaitFor("OnClickAgreeButton [b]");
            t.Seats[2].Send("click OnClickAgreeButton");
            foreach (Host h in t.Seats) h.WaitFor("OnClickCreateRoomButton");
        }
    }

    [Fact]
    public void LeaveAndDissolveBeforeTheDeal()
    {
        using (Table t = new Table(deal: false))
        {
            t.Seats[0].WaitFor("PlayerName \"bob");
            // Before the deal a guest may leave; the owner's seat for him empties, and the owner
            // can then dissolve.
            t.Seats[1].Send("click tuichu");
            t.Seats[1].WaitFor("OnClickCreateRoomButton");
            t.Seats[0].WaitFor("PlayerName \"\"");
            t.Seats[0].Send("click jiesan");
            t.Seats[0].WaitFor("OnClickCreateRoomButton");
        }
    }

    [Fact]
    public void OfflineAndOnlineBadges()
    {
        using (Table t = new Table())
        {
            t.Server.Send("drop " + t.Uids[1]);
            Assert.Contains("diaoxian \"offline\"", Seat(t.Seats[0].WaitFor("diaoxian"), "Player_R"));
            t.Seats[0].WaitFor("diaoxian", 20, true);
            // bob returns to the in-play room screen.
            Assert.Contains("roomID \"房号:", t.Seats[1].Show());
        }
    }

    [Fact]
    public void ReconnectRebuildsTheTable()
    {
        using (Table t = new Table())
        {
            t.Act(0, "red3");
            t.Server.Send("drop " + t.Uids[1]);
            // After the drop bob is rebuilt at the table, with his hand, ann's 3 on his left and
            // his turn kept.
            t.Seats[1].WaitFor("roomID \"房号:");
            t.Seats[1].WaitFor("OnClickOutCardButton [b]");
            Thread.Sleep(500);
            string bob = t.Seats[1].Show();
            Assert.Equal(new[] { "red4", "block9", "black11" }, Table.Hand(bob));
            Assert.Contains("point <red3>", Seat(bob, "Player_L"));
            t.Act(1, "red4");
            Assert.Contains("point <red4>", Seat(t.Seats[2].WaitFor("point <red4>"), "Player_L"));
        }
    }

    [Fact]
    public void ARestartedHostIsBackInItsSeat()
    {
        using (Table t = new Table())
        {
            t.Act(0, "red3");
            Host bob = t.Seats[1];
            // quit ends bob's host; a new one on the same data folder logs in with the same openid
            // and is put back in the room with his hand.
            bob.Send("quit");
            Assert.True(bob.Exited(10));
            t.Seats[1] = new Host(t.Server, bob.Data);
            t.Seats[1].Send("type input bob" + t.Tag);
            t.Seats[1].Send("click TestLogin");
            string again = t.Seats[1].WaitFor("HandCardPrefab(Clone)");
            Thread.Sleep(500);
            Assert.Equal(new[] { "red4", "block9", "black11" }, Table.Hand(t.Seats[1].Show()));
            Assert.Contains("roomID \"房号:" + t.Room, again);
        }
    }

    [Fact]
    public void JoiningAFullRoomShowsItsTip()
    {
        // A fourth host, dan, logs in on the same server and tries the full room.
        using (Table t = new Table())
        using (Host dan = Host.LoggedIn(t.Server, "dan" + t.Tag))
        {
            Table.Dial(dan, t.Room);
            Assert.Contains("房间已满", dan.WaitFor("TipPanel(Clone)"));
        }
    }

    /// <summary>A room of one round played to its end; cat, who won it, is back in the main scene.</summary>
    static Table FinishedRoom()
    {
        // The caller disposes the returned table.
        Table t = new Table("--seed 1 --hand 3 --rounds 1");
        t.PlayFirstRound();
        Host cat = t.Seats[2];
        cat.WaitFor("zongjiesuanBtn [b]");
        // cat goes through the total settlement and closes it to reach the main scene.
        cat.Send("click zongjiesuanBtn");
        cat.WaitFor("CloseButton [b]");
        cat.Send("click CloseButton");
        cat.WaitFor("OnClickCreateRoomButton");
        return t;
    }

    [Fact]
    public void MatchHistoryAfterAFinishedRoom()
    {
        using (Table t = FinishedRoom())
        {
            Host cat = t.Seats[2];
            cat.Send("click OnClickCombatgainsButton");
            string rank = cat.WaitFor("PanelRankItem(Clone)");
            // The history row names the room, cat's +4, a win and ann among the players.
            Assert.Contains("roomID \"房间ID: " + t.Room + "\"", rank);
            Assert.Contains("myScore \"积分: +4\"", rank);
            Assert.Contains("<胜利>", rank);
            Assert.Contains("ann" + t.Tag, rank);
            cat.Send("click OnClickClosePanel");
            // The panel is expected to be gone 300 ms after closing.
            System.Threading.Thread.Sleep(300);
            Assert.DoesNotContain("PanelRank", cat.Show());
        }
    }

    [Fact]
    public void PersonalInfoAfterAFinishedRoom()
    {
        using (Table t = FinishedRoom())
        {
            Host cat = t.Seats[2];
            cat.Send("click OnClickHeadIconButton");
            // The info panel counts one room played and one won, 100%, with the uid read when the
            // table was set up.
            string info = cat.WaitFor("总局数:1");
            Assert.Contains("victoryAccount \"胜局:1\"", info);
            Assert.Contains("shenglvText \"胜率:100%\"", info);
            Assert.Contains("idText \"ID:" + t.Uids[2] + "\"", info);
        }
    }
}
