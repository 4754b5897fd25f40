/*
 * xUnit tests that drive game hosts with text commands (Send) and check the dumps they return
 * (WaitFor, Show, Saw). They cover WeChat login, voice sent from one seat to the other, the tip
 * shown after a failed voice upload, sharing a room invite, sharing the final settlement, and
 * vibration on the player's own turn. Each test creates its own Server or Table and disposes of it
 * through using.
 */
using System.IO;
using System.Threading;
using Xunit;

public class VoiceAndWeChatJobs
{
    [Fact]
    public void WeChatLogin()
    {
        using (Server server = new Server())
        using (Host host = new Host(server, null, "wxOpenid=wx-wendy wxNickname=Wendy wxSex=2 wxHeadimgurl=http://127.0.0.1:" + server.Port + "/head.png"))
        {
            host.Send("click LoginWx");
            string main = host.WaitFor("headIconImg <http://127.0.0.1:" + server.Port + "/head.png>");
            Assert.Contains("nickNameText \"Wendy\"", main);
        }
    }

    [Fact]
    public void VoiceReachesTheOtherSeat()
    {
        using (Table t = new Table(deal: false))
        {
            Host ann = t.Seats[0];
            ann.WaitFor("PlayerName \"bob");
            ann.Send("down Canvas/LuYin");
            Assert.Contains("yuyinAnimation", ann.Show());
            // The press on Canvas/LuYin is held for 2.2 seconds before release. Both seats, the
            // sender included, must then report successful playback.
            Thread.Sleep(2200);
            ann.Send("up Canvas/LuYin");
            Assert.Contains("systemSound", t.Seats[1].WaitFor("systemSound"));
            Assert.True(t.Seats[1].Saw("YunPlayVoice: 播放成功", 10, true));
            Assert.True(ann.Saw("YunPlayVoice: 播放成功", 10, true));
            Assert.DoesNotContain("yuyinAnimation", ann.Show());
        }
    }

    [Fact]
    public void AFailedUploadShowsTheVoiceTip()
    {
        using (Server server = new Server())
        using (Host host = Host.LoggedIn(server, "voice" + System.Guid.NewGuid().ToString("N").Substring(0, 4), null, "voiceStore=/proc/no-store"))
        {
            host.Send("click OnClickCreateRoomButton");
            host.WaitFor("roomID");
            host.Send("down Canvas/LuYin");
            host.Send("up Canvas/LuYin");
            host.WaitFor("Tips");
            // After the tip appears, it must be gone again within 1.5 seconds.
            Thread.Sleep(1500);
            Assert.DoesNotContain("Tips", host.Show());
        }
    }

    [Fact]
    public void InviteFriendsSharesTheRoom()
    {
        using (Server server = new Server())
        using (Host host = Host.LoggedIn(server, "invite" + System.Guid.NewGuid().ToString("N").Substring(0, 4)))
        {
            host.Send("click OnClickCreateRoomButton");
            // Group 1 captures the six digits that follow the ASCII colon in the room label.
            string room = System.Text.RegularExpressions.Regex.Match(host.WaitFor("roomID \"房间号:"), "房间号:([0-9]{6})").Groups[1].Value;
            host.Send("click inventFriends");
            string share = Path.Combine(host.Data, "wechat", "share1.json");
            // Polls at most 50 times, 100 ms apart, for about 5 seconds. If the file never
            // appears, ReadAllText throws and the test fails.
            for (int i = 0; i < 50 && !File.Exists(share); i++) Thread.Sleep(100);
            // The shared text uses a full-width colon, unlike the ASCII colon in the UI label.
            Assert.Contains("房间号：" + room, File.ReadAllText(share));
            Assert.True(File.Exists(Path.Combine(host.Data, "wechat", "share1.png")));
        }
    }

    [Fact]
    public void ShareTheFinalSettlement()
    {
        using (Table t = new Table("--seed 1 --hand 3 --rounds 1"))
        {
            t.PlayFirstRound();
            Host ann = t.Seats[0];
            ann.WaitFor("zongjiesuanBtn [b]");
            ann.Send("click zongjiesuanBtn");
            ann.WaitFor("ShareButton [b]");
            ann.Send("click ShareButton");
            string png = Path.Combine(ann.Data, "wechat", "share1.png");
            for (int i = 0; i < 50 && !File.Exists(png); i++) Thread.Sleep(100);
            byte[] bytes = File.ReadAllBytes(png);
            // 0x89 followed by 'P' are the first two bytes of the PNG signature.
            Assert.Equal(0x89, bytes[0]);
            Assert.Equal((byte)'P', bytes[1]);
        }
    }

    [Fact]
    public void OwnSeatVibratesAt3Seconds()
    {
        using (Table t = new Table())
        {
            t.Seats[0].WaitFor("OnClickOutCardButton [b]");
            Assert.True(t.Seats[0].Saw("Handheld.Vibrate", 20, true));
            Assert.False(t.Seats[1].Saw("Handheld.Vibrate", 1, true));
        }
    }
}
