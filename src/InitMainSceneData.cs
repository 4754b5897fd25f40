/*
 * Drives the main lobby scene. On Start it applies the saved audio volumes, shows the logged-in
 * account's card count, nickname, ID and notice, starts background music, downloads the head image
 * and listens for card-count updates. Creating a room goes through the login socket, and its
 * createGame reply feeds EnterRoom. EnterRoom sends joinRoom, gets back a game server address,
 * connects the second socket SocketClients.Ins and sends its own joinRoom there. JoinRoomCall then
 * reports the outcome to the login server and, on success, loads PlayScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using Assets.Script.utilTool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitMainSceneData : MonoBehaviour {
    public Text IpText;
    public Image headIconImg = null;                //头像
    public Text announcementText;                   //系统公告
    string headIcon = null;                         //头像url
    public Text cardCountText;
    public Text nickNameText;
    AudioSource mySoundAudioClip;
    AudioSource myMusicAudioClip;
    AudioSource soundSystemAudioClip;                   //系统提示音
    private static int uid;
    private Texture2D texture2D;
    /// <summary>
    /// Optional result callback for the room entry in progress. EnterRoom sets it and JoinRoomCall
    /// or a failed EnterRoomSuccess clears it, so a second EnterRoom before the first finishes
    /// replaces it.
    /// </summary>
    private static Action<bool> OnRes;

    Dictionary<String, GameObject> panelsCache = new Dictionary<String, GameObject>();      //All panels


    public GameObject createGameMask;
    /// <summary>
    /// Gate for the create-room button. OnClickCreateRoomButton closes it and a Timer2 event with 3
    /// reopens it.
    /// </summary>
    bool isCanClick = true;
    void Start()
    {
        myMusicAudioClip = GameObject.Find("MusicAudio").GetComponent<AudioSource>();
        mySoundAudioClip = GameObject.Find("SoundAudio").GetComponent<AudioSource>();
        soundSystemAudioClip = GameObject.Find("SoundSystemAudio").GetComponent<AudioSource>();
        // PlayerPrefs.GetFloat returns 0 when the key was never saved, so on a fresh install these
        // sources play muted until a volume is stored.
        float musicVolume = PlayerPrefs.GetFloat("musicVolume");
        float soundVolume = PlayerPrefs.GetFloat("soundVolume");
        myMusicAudioClip.volume = musicVolume;              //背景音乐
        mySoundAudioClip.volume = soundVolume;              //音效
        soundSystemAudioClip.volume = soundVolume;              //系统音效

        // Account fields are shown only when login data exists. Without it the texts keep their
        // scene values and headIcon stays null, so LoadImg skips the download.
        if (GlobalDataScript.loginResponseData != null)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            uid = GlobalDataScript.loginResponseData.account.uuid;
            headIcon = GlobalDataScript.loginResponseData.account.headicon;
            string nickName = GlobalDataScript.loginResponseData.account.nickname;
            int roomCardCount = GlobalDataScript.loginResponseData.account.roomcard;
            cardCountText.text = roomCardCount.ToString();
            GlobalDataScript.loginResponseData.account.roomcard = roomCardCount;
            nickNameText.text = nickName;
            IpText.text = "ID:" + GlobalDataScript.loginResponseData.account.uuid;
            SetAnnouncementText(GlobalDataScript.noticeText);
        }

        SoundCtrl.getInstance().playBGM();           //播放背景音乐
        StartCoroutine(LoadImg());
        // Card counts pushed by the server under ROOMCARDS update both the global account and the
        // label through SetRoomCards.
        SocketClients.loginIns.OnOne(AbsResponse.ROOMCARDS, SetRoomCards);
    }

    private void SetRoomCards(AbsResponse obj)
    {
        // int.Parse throws if totalCard is not a whole number, and the old count then stays on
        // screen.
        GlobalDataScript.loginResponseData.account.roomcard = int.Parse(obj.table.GetString("totalCard"));
        cardCountText.text = GlobalDataScript.loginResponseData.account.roomcard.ToString();
    }

    void OnGUI()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// 创建房间
    /// </summary>
    public void OnClickCreateRoomButton()
    {
        if (isCanClick)
        {
            isCanClick = false;
            // When the login socket is down, the createGame request waits for the open event and
            // goes out after Connect; otherwise it is sent at once. In both paths the CREATEROOM
            // handler is registered right after sending.
            if (!SocketClients.loginIns.IsConnected)
            {
                SocketClients.loginIns.OnOne("open", (chonglian) =>
                {
                    Hashtable table = new Hashtable();
                    SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "createGame", table));
                    SocketClients.loginIns.OnOne(AbsResponse.CREATEROOM, CreateGameCallBack);
                });
                SocketClients.loginIns.Connect();
            }
            else
            {
                Hashtable table = new Hashtable();
                SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "createGame", table));
                SocketClients.loginIns.OnOne(AbsResponse.CREATEROOM, CreateGameCallBack);
            }
        }
        // This is scheduled on every click, blocked or not, and whichever pending timer fires
        // first reopens the gate.
        Timer2.AddEvent(3, () =>
        {
            isCanClick = true;
        });
    }

    /// <summary>
    /// 创建房间的回调函数
    /// </summary>
    /// <param name="obj"></param>
    private void CreateGameCallBack(AbsResponse obj)
    {
        // Codes 50, 51, 53 and 56 each show a tip panel, and any other non-zero code is only
        // logged. Every failure hides createGameMask and stops before room entry.
        if (obj.code != 0)
        {
            if (obj.code == 50)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("玩家没有足够的房卡", "TipPanel");
            }
            else if (obj.code == 51)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("创建房间失败", "TipPanel");
            }
            else if (obj.code == 53)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("请求服务失败", "TipPanel");
            }
            else if (obj.code == 56)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("已经创建了一个房间", "TipPanel");
            }
            Debug.LogError("创建房间失败！！！");
            createGameMask.SetActive(false);
            return;
        }
        GlobalDataScript.loginResponseData.roomId = obj.table.GetInt("roomId");

        Hashtable table = new Hashtable();
        table["roomId"] = GlobalDataScript.loginResponseData.roomId;
        // A success reply whose roomId is -1 leads to no room entry.
        if (GlobalDataScript.loginResponseData.roomId != -1)
        {
            EnterRoom(GlobalDataScript.loginResponseData.roomId);
        }
    }

    /// <summary>
    /// Static so other scenes can call it. If res is given, it receives true or false when the join
    /// finishes or fails.
    /// </summary>
    public static void EnterRoom(int roomId, Action<bool> res = null)
    {
        OnRes = res;
        GlobalDataScript.loginResponseData.roomId = roomId;
        Hashtable table = new Hashtable();
        table["roomId"] = roomId;
        SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "joinRoom", table));
        SocketClients.loginIns.OnOne(AbsResponse.ENTERROOM, EnterRoomSuccess);
    }
    static void EnterRoomSuccess(AbsResponse obj)
    {
        // A failed joinRoom on the login server reports false and ends here, leaving the second
        // socket untouched.
        if (obj.code != 0)
        {
            if (OnRes != null)
            {
                OnRes(false);
            }
            OnRes = null;
            return;
        }

        SocketClients.Ins.url = obj.table.GetString("laomaziServer").Replace("http", "ws");
        // The game-server joinRoom is sent only once this socket's open event fires, which is why
        // the handler is registered before Connect.
        SocketClients.Ins.OnOne("open", (chonglian) =>
        {
            // roomId2 holds the room ID as returned here. Later in-room requests, such as voice
            // messages and dissolve votes, use it.
            GlobalDataScript.loginResponseData.roomId2 = obj.table.GetInt("roomId");
            Hashtable table = new Hashtable();
            table["roomId"] = obj.table.GetInt("roomId");
            table["headIcon"] = GlobalDataScript.getInstance().weChatHeadURL;
            SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "joinRoom", table));
            // Both the normal room reply and the reconnect-info reply end in JoinRoomCall. OnRes
            // is cleared on the first one, so the caller's callback runs at most once per entry.
            SocketClients.Ins.OnOne(AbsResponse.On_ROOM, JoinRoomCall);
            SocketClients.Ins.OnOne(AbsResponse.Set_PlayerReconnectInfo, JoinRoomCall);
        });
        SocketClients.Ins.Connect();
    }

    static void JoinRoomCall(AbsResponse _onResult)
    {
        if (OnRes != null)
        {
            OnRes(_onResult.code == 0);
        }
        OnRes = null;

        GlobalDataScript.OnEnterRoomRes = _onResult;
        // The login server is told the outcome with loginResponseData.roomId: playerExitRoom on
        // failure, playerJoinedRoom on success.
        if (_onResult.code != 0)
        {
            Hashtable table = new Hashtable();
            table["roomId"] = GlobalDataScript.loginResponseData.roomId;
            SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerExitRoom", table));
        }
        else
        {
            Hashtable table = new Hashtable();
            table["roomId"] = GlobalDataScript.loginResponseData.roomId;
            SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerJoinedRoom", table));
            LoadingPlayScene();
            // LoadScene completes in the next frame, so joinRoomData assigned here is in place
            // when PlayScene's scripts start.
            GlobalDataScript.joinRoomData = _onResult;
        }
    }
    public static void LoadingPlayScene()
    {
        SceneManager.LoadScene("PlayScene");
    }
    #region 点击按钮处理方法
    /// <summary>
    /// 加入房间
    /// </summary>
    public void OnClickJoinRoomButton()
    {
        // Each button handler here loads its panel prefab by name as a child of this object. The
        // shop and ranking buttons only show a not-yet-open tip.
        GameObjectManagerScript.getInstance().LoadPerfabByName("PanelEnterRoom", transform);
    }
    /// <summary>
    /// 搔痒
    /// </summary>
    public void OnClickTicklingButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("TicklingPanel", transform);
    }
    /// <summary>
    /// 商城
    /// </summary>
    public void OnClickShopButton()
    {
        GameObjectManagerScript.getInstance().LoadTipPanel("该功能暂未开放，敬请期待!", "TipPanel");
    }
    /// <summary>
    /// 玩法
    /// </summary>
    public void OnClickhandleButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("GamePlayFunBox", transform);
    }
    /// <summary>
    /// 头像
    /// </summary>
    public void OnClickHeadIconButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("PersonMessageBox", transform);
    }

    /// <summary>
    /// 查看未进行完的牌局
    /// </summary>
    public void OnClickCombatgainsButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("PanelRank", transform);  //加载面板
    }

    /// <summary>
    /// 设置页面
    /// </summary>
    public void OnClickSettingButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("SetMusicPanelBox", transform);
    }

    /// <summary>
    /// 活动
    /// </summary>
    public void OnClickActivityButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("PanelActivity", transform);
    }

    /// <summary>
    /// 点击排行榜按钮
    /// </summary>
    public void OnClickRankingButton()
    {
        GameObjectManagerScript.getInstance().LoadTipPanel("该功能暂未开放，敬请期待!", "TipPanel");
    }
    /// <summary>
    /// 充值界面按钮
    /// </summary>
    public void OnClickRechargeButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("PanelRecharge", transform);
    }

    /// <summary>
    /// 系统消息按钮
    /// </summary>
    public void OnClickSystemMessageButton()
    {
        GameObjectManagerScript.getInstance().LoadPerfabByName("SystemMessageBox", transform);
    }


    #endregion


    IEnumerator LoadImg()
    {
        // Only a non-empty URL is downloaded. A failure while building the texture or sprite is
        // logged and the current head image stays.
        if (headIcon != null && headIcon != string.Empty)
        {
            WWW www = new WWW(headIcon);
            yield return www;
            try
            {
                texture2D = www.texture;
                byte[] bytes = texture2D.EncodeToPNG();
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                Sprite tempSp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
                headIconImg.sprite = tempSp;
            }
            catch (Exception e)
            {
                Debug.Log("LoadImg" + e.Message);
            }
        }
    }
    /// <summary>
    /// 修改系统公告显示 
    /// </summary>
    public void SetAnnouncementText(string _text)
    {
        announcementText.text = _text;
    }


}
