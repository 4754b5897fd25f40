// The start's scene builders: the trees the engine's scene files would hold for "Login",
// "MainScene" and "PlayScene", built in code.
using Assets.Script.GameScenes.Players;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("MainScene", MainScene);
        Engine.RegisterScene("PlayScene", PlayScene);
    }

    /// <summary>
    /// Two roots are built. NotDestory holds the Timer2 component, whose OnUpdate event the network
    /// classes hook, along with the net and audio children. Canvas holds the Login script and its
    /// widgets.
    /// </summary>
    static void Login()
    {
        GameObject keep = Build.Node("NotDestory", null);
        keep.AddComponent<Timer2>();
        Build.Child<WxManager>("net", keep.transform);
        Build.Child<AudioSource>("MusicAudio", keep.transform);
        Build.Child<AudioSource>("SoundAudio", keep.transform);
        Build.Child<AudioSource>("SoundSystemAudio", keep.transform);

        GameObject canvas = Build.Node("Canvas", null);
        // The name is qualified with global:: because inside Scenes the plain name Login refers to
        // this builder method, not the Login type.
        global::Login login = canvas.AddComponent<global::Login>();
        login.input = Build.Text("input", canvas.transform);
        // The loading node starts inactive.
        login.loadingObj = Build.Node("loadingObj", canvas.transform, false);
        Build.Button(login, "TestLogin", canvas.transform);
        Build.Button(login, "LoginWx", canvas.transform);
    }

    static void MainScene()
    {
        GameObject canvas = Build.Node("Canvas", null);
        Transform t = canvas.transform;
        InitMainSceneData main = canvas.AddComponent<InitMainSceneData>();
        main.nickNameText = Build.Text("nickNameText", t);
        main.IpText = Build.Text("IpText", t);
        main.headIconImg = Build.Child<Image>("headIconImg", t);
        main.cardCountText = Build.Text("cardCountText", t);
        main.announcementText = Build.Text("announcementText", t);
        main.createGameMask = Build.Node("createGameMask", t, false);
        // Twelve buttons are made, each named after and bound to its own method on
        // InitMainSceneData.
        foreach (string method in new[] { "OnClickCreateRoomButton", "OnClickJoinRoomButton", "OnClickTicklingButton", "OnClickShopButton", "OnClickhandleButton", "OnClickHeadIconButton", "OnClickCombatgainsButton", "OnClickSettingButton", "OnClickActivityButton", "OnClickRankingButton", "OnClickRechargeButton", "OnClickSystemMessageButton" })
        {
            Build.Button(main, method, t);
        }
    }

    static void PlayScene()
    {
        GameObject canvas = Build.Node("Canvas", null);
        Transform t = canvas.transform;
        playeScenePrefabScript play = canvas.AddComponent<playeScenePrefabScript>();
        // A 64 by 64 texture named "share" is assigned directly, since nothing in this tree
        // produces it.
        play.t2d = new Texture2D(64, 64) { name = "share" };
        play.roomID = Build.Text("roomID", t);
        play.surplusRound = Build.Text("surplusRound", t, "", false);
        play.waitPlayerPanel = Build.Node("waitPlayerPanel", t, false);
        play.Tips = Build.Node("Tips", t, false);
        // The play-type nodes from sandaiyi to liandui all start inactive.
        play.sandaiyi = Build.Node("sandaiyi", t, false);
        play.sandaier = Build.Node("sandaier", t, false);
        play.sidaier = Build.Node("sidaier", t, false);
        play.feiji = Build.Node("feiji", t, false);
        play.zhadan = Build.Node("zhadan", t, false);
        play.lianpai = Build.Node("lianpai", t, false);
        play.liandui = Build.Node("liandui", t, false);
        play.playerList = Build.Node("playerList", t).transform;
        // Only Player_D is built with the full set of buttons. The other two seats come back from
        // Seat without them, and SharesButtonsOf fills their fields with Player_D's objects.
        Players d = Seat("Player_D", play);
        Seat("Player_R", play).SharesButtonsOf(d);
        Seat("Player_L", play).SharesButtonsOf(d);
        play.playCardButtonParentObj = d.buttonsObj;
        // endRoomBtn is stored as a Transform and is hidden right after it is built, since
        // Build.Button always creates active buttons.
        play.endRoomBtn = Build.Button(play, "OnClickEndGameButton", t, "endRoomBtn").transform;
        play.endRoomBtn.gameObject.SetActive(false);
        Build.Button(play, "OnClickPlaySoundButton", t);
        Build.Button(play, "inventFriends", t);
        Build.Button(play, "OnClickSettingButton", t);
        LuYin record = Build.Child<LuYin>("LuYin", t);
        record.yuyinAnimation = Build.Node("yuyinAnimation", record.transform, false);
    }

    static Players Seat(string name, playeScenePrefabScript play)
    {
        // Every seat is placed under playerList and gets the same display children.
        Players p = Build.Child<Players>(name, play.playerList);
        Transform t = p.transform;
        p.PlayerName = Build.Text("PlayerName", t);
        p.score = Build.Text("score", t);
        p.head = Build.Child<Image>("head", t);
        p.preparePic = Build.Node("preparePic", t, false).transform;
        // The offline label starts hidden, with the text "offline" already set.
        p.diaoxian = Build.Text("diaoxian", t, "offline", false);
        p.systemSound = Build.Node("systemSound", t, false).transform;
        p.markGameObject = Build.Node("markGameObject", t, false);
        p.markNumText = Build.Text("markNumText", p.markGameObject.transform, "0");
        // The chat bubble starts inactive and is not stored; it is reachable only as the parent of
        // chatText.
        p.chatText = Build.Text("chatText", Build.Node("chatBubble", t, false).transform);
        ClockScript clock = Build.Child<ClockScript>("clockObj", t, false);
        // Every seat's clock starts at 15 and is inactive until shown.
        clock.time = 15;
        clock.text = Build.Text("text", clock.transform);
        p.clockObj = clock.transform;
        p.shoupaiBox = Build.Node("shoupaiBox", t).transform;
        p.outCardBox = Build.Node("outCardBox", t).transform;
        // Other seats return here, leaving jiesan, tuichu, buttonsObj, buchuButtonObj and
        // tipButtons null until SharesButtonsOf assigns them.
        if (name != "Player_D")
        {
            return p;
        }
        // Dismiss and exit are bound to the scene script. The play, hint and pass buttons below
        // are bound to this seat's Players script.
        p.jiesan = Build.Button(play, "OnClickDissmissRoomButton", t, "jiesan").gameObject;
        p.tuichu = Build.Button(play, "OnClickExitRoomButton", t, "tuichu").gameObject;
        p.jiesan.SetActive(false);
        p.tuichu.SetActive(false);
        p.buttonsObj = Build.Node("buttonsObj", t, false);
        Build.Button(p, "OnClickOutCardButton", p.buttonsObj.transform);
        Build.Button(p, "OnClickHintButton", p.buttonsObj.transform);
        p.buchuButtonObj = Build.Button(p, "OnClickNoOutCardButton", p.buttonsObj.transform).gameObject;
        p.tipButtons = Build.Node("tipButtons", t, false);
        Build.Button(p, "JiXuChuPai", p.tipButtons.transform);
        Build.Button(p, "ChongXinXuanZhe", p.tipButtons.transform);
        return p;
    }

    /// <summary>Only Player_D's buttons are ever shown: the other seats point at them.</summary>
    static void SharesButtonsOf(this Players p, Players d)
    {
        // The seats reference the same GameObjects, not copies. Showing buttonsObj through any
        // seat therefore shows Player_D's buttons, and clicks on them still call Player_D's
        // script.
        p.jiesan = d.jiesan;
        p.tuichu = d.tuichu;
        p.buttonsObj = d.buttonsObj;
        p.buchuButtonObj = d.buchuButtonObj;
        p.tipButtons = d.tipButtons;
    }
}
