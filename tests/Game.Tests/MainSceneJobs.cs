/*
 * Drives the lobby scene end to end. Each test starts one or two Host instances against a shared
 * Server, sends text commands (click, type, slide, key, quit) and checks the screen text that Show
 * and WaitFor return. The LobbyServer fixture creates the server once for the class, and every new
 * account on it starts with one room card. For that reason each test logs in under a fresh random
 * name, so it gets its own account and its own card.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>The server stand-in for a test class: every new account starts with one room card.</summary>
public class LobbyServer : IDisposable
{
    /// <summary>
    /// Shared by all tests in MainSceneJobs and disposed once after the last of them.
    /// </summary>
    internal Server Server = new Server("--cards 1");

    public void Dispose()
    {
        Server.Dispose();
    }
}

public class MainSceneJobs : IClassFixture<LobbyServer>
{
    Server server;

    public MainSceneJobs(LobbyServer fixture)
    {
        server = fixture.Server;
    }

    static string Id()
    {
        // Eight hex digits of a new Guid give a name no earlier test has used, so the account is
        // new.
        return Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    [Fact]
    public void TestLoginOpensTheMainScene_AnEmptyOpenidStaysOnLogin()
    {
        using (Host host = new Host(server))
        {
            host.Send("click TestLogin");
            // With nothing typed, the loading indicator clears but the TestLogin button is still
            // on screen.
            Assert.Contains("TestLogin [b]", host.WaitFor("loadingObj", gone: true));
            host.Send("type input " + Id());
            host.Send("click TestLogin");
            // Once a name is typed, the lobby appears, recognised by its ID line.
            Assert.Contains("OnClickCreateRoomButton [b]", host.WaitFor("IpText \"ID:"));
        }
    }

    [Fact]
    public void TheAccountIsShown()
    {
        string name = Id();
        using (Host host = Host.LoggedIn(server, name))
        {
            string screen = host.Show();
            Assert.Contains("nickNameText \"" + name + "\"", screen);
            Assert.Matches("IpText \"ID:[0-9]+\"", screen);
            Assert.Contains("cardCountText \"1\"", screen);
            Assert.Contains("announcementText \"Welcome to the table.\"", screen);
            Assert.Matches("headIconImg <.+>", screen);
        }
    }

    [Fact]
    public void CreateRoomOpensTheTable_NoRoomCardShowsItsTip()
    {
        using (Host host = Host.LoggedIn(server, Id()))
        {
            host.Send("click OnClickCreateRoomButton");
            // The table's title reads 房间号 (room number) followed by the number.
            string table = host.WaitFor("roomID \"房间号:");
            Assert.Contains("jiesan [b]", table);
            host.Send("click jiesan");
            host.WaitFor("OnClickCreateRoomButton");
            Thread.Sleep(3100);
            // The first room used the account's only card, so creating another after dismissing it
            // shows the tip that the player lacks room cards.
            host.Send("click OnClickCreateRoomButton");
            Assert.Contains("\"玩家没有足够的房卡\"", host.WaitFor("TipPanel(Clone)"));
        }
    }

    [Fact]
    public void JoinByNumber()
    {
        using (Host owner = Host.LoggedIn(server, Id()))
        using (Host guest = Host.LoggedIn(server, Id()))
        {
            owner.Send("click OnClickCreateRoomButton");
            string room = Regex.Match(owner.WaitFor("roomID \"房间号:"), "房间号:([0-9]{6})").Groups[1].Value;
            guest.Send("click OnClickJoinRoomButton");
            guest.WaitFor("PanelEnterRoom(Clone)");
            foreach (string digit in new[] { "1", "2", "3" }) guest.Send("click " + digit);
            guest.Send("click deleteNumber");
            // Three digits and one delete leave 1 and 2 in the first two boxes, and the clear
            // button then empties them all.
            Assert.Contains("input1 \"2\"\n    input2 \"\"", guest.Show().Replace("\r", ""));
            guest.Send("click OnClickClearButton");
            Assert.Contains("input0 \"\"", guest.Show());
            // Room numbers have six digits, and any number other than the real room must give the
            // room-does-not-exist tip.
            string missing = room == "999999" ? "999998" : "999999";
            foreach (char digit in missing) guest.Send("click " + digit);
            Assert.Contains("\"房间不存在\"", guest.WaitFor("TipPanel(Clone)"));
            guest.Send("click OnClickClearButton");
            // No confirm click is sent, because entering the sixth digit is expected to join the
            // room.
            foreach (char digit in room) guest.Send("click " + digit);
            Assert.Contains("PlayerName", guest.WaitFor("roomID \"房间号:" + room));
        }
    }

    [Fact]
    public void VolumesAreKeptAcrossARestart()
    {
        string name = Id();
        string data;
        using (Host host = Host.LoggedIn(server, name))
        {
            // The first run's Data is passed to the second login so that the saved slider values
            // can be read back after quitting.
            data = host.Data;
            host.Send("click OnClickSettingButton");
            host.WaitFor("SetMusicPanelBox(Clone)");
            host.Send("slide musicSlider 0.25");
            host.Send("slide soundSlider 0.75");
            host.Send("click OnClickClosePanel");
            Thread.Sleep(500);
            host.Send("quit");
            Assert.True(host.Exited(10));
        }
        using (Host again = Host.LoggedIn(server, name, data))
        {
            again.Send("click OnClickSettingButton");
            string panel = again.WaitFor("SetMusicPanelBox(Clone)");
            Assert.Contains("musicSlider =0.25", panel);
            Assert.Contains("soundSlider =0.75", panel);
        }
    }

    [Fact]
    public void FeedbackReachesTheServer()
    {
        using (Host host = Host.LoggedIn(server, Id()))
        {
            // The uid shown after ID: is the one the server is expected to log with the feedback.
            string uid = Regex.Match(host.Show(), "ID:([0-9]+)").Groups[1].Value;
            host.Send("click OnClickTicklingButton");
            host.WaitFor("TicklingPanel(Clone)");
            host.Send("type msgText the cards are slow");
            host.Send("click OnClickSendBtn");
            // Saw checks the server's output for this exact line, and the panel is expected to
            // close after sending.
            Assert.True(server.Saw("feedback from " + uid + ": the cards are slow"));
            Assert.DoesNotContain("TicklingPanel", host.Show());
        }
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        using (Host host = Host.LoggedIn(server, Id()))
        {
            // Each entry lists the button that opens a panel, the panel's object name, and the
            // button that closes it. A 300 ms pause comes before checking that the panel is gone.
            foreach (string[] panel in new[]
            {
                new[] { "OnClickhandleButton", "GamePlayFunBox", "OnClickClosePanelButton" },
                new[] { "OnClickActivityButton", "PanelActivity", "OnClickCloseButton" },
                new[] { "OnClickRechargeButton", "PanelRecharge", "OnClickClosePanel" },
                new[] { "OnClickSystemMessageButton", "SystemMessageBox", "OnClickClosePanel" }
            })
            {
                host.Send("click " + panel[0]);
                host.WaitFor(panel[1] + "(Clone)");
                host.Send("click " + panel[2]);
                Thread.Sleep(300);
                Assert.DoesNotContain(panel[1], host.Show());
            }
            host.Send("click OnClickShopButton");
            // Shop and ranking only show a tip saying the feature is not open yet.
            Assert.Contains("该功能暂未开放", host.WaitFor("TipPanel(Clone)"));
            host.Send("click OnClickRankingButton");
            Assert.Contains("该功能暂未开放", host.WaitFor("TipPanel(Clone)"));
        }
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        using (Host host = Host.LoggedIn(server, Id()))
        {
            // The Escape key is expected to end the game, seen as the host reporting Exited(10).
            host.Send("key Escape");
            Assert.True(host.Exited(10));
        }
    }
}
