/*
 * Runs the client side of a three-seat card table. On Start it signs in to the YunVa voice service
 * and binds a handler on SocketClients.Ins for each server push. It then either rebuilds the table
 * from a stored reconnect snapshot, or seats players from the first enter-room reply and repeats a
 * ready request every three seconds until the server confirms it. Seats arrive 1-based from the
 * server and are kept 0-based in the players dictionary. Each entry is a Players component under
 * playerList, picked by its direction relative to myIndex. When the socket closes mid-game the
 * scene reconnects after four seconds, rejoins the room and replays the snapshot; Close and the
 * last-round settlement set isGameOver to stop that.
 */
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Script.GameScenes.Players
{

    /// <summary>
    /// Scene component whose fields carry the room state between server pushes. Every handler below
    /// runs against the same players map, seat indices and GlobalDataScript card state.
    /// </summary>
    public class playeScenePrefabScript : MonoBehaviour
    {
        //分享的图片
        public Texture2D t2d;

        //顺子炸弹
        public GameObject sandaiyi;
        /// <summary>
        /// Effect objects replayed by SoundType, one per played-hand type code from 100 to 105.
        /// sandaiyi and sandaier divide code 104 by the size of the attached group.
        /// </summary>
        public GameObject sandaier;
        public GameObject sidaier;
        public GameObject feiji;
        public GameObject zhadan;
        public GameObject lianpai;
        public GameObject liandui;
        /// <summary>
        /// Looked up on the object named "net" in Start and used only by the invite share.
        /// </summary>
        WxManager wx;


        /// <summary>
        /// Shown for one second by ShowYunVaTips when the voice service reports an error.
        /// </summary>
        public GameObject Tips;


        /// <summary>
        /// Maps a server seat number minus one to that seat's Players component. The Dictionary
        /// indexer throws KeyNotFoundException for a seat that was never placed, so every handler
        /// that reads players[...] needs SetPlayerData to have run for that seat first.
        /// </summary>
        public Dictionary<int, Players> players = new Dictionary<int, Players>();
        /// <summary>
        /// Zero-based seat whose turn it is. SetPlayCardPlayer and the reconnect path set it; it
        /// stays -1 until the first turn arrives.
        /// </summary>
        int currentIndex = -1;

        /// <summary>
        /// 自己的index
        /// </summary>
        [System.NonSerialized]
        public int myIndex = -1;
        /// <summary>
        /// Cleared once the last-round result is shown, so a room-destroy push that follows leaves
        /// the result panel on screen instead of loading the main scene.
        /// </summary>
        bool canLoading = true;
        public GameObject waitPlayerPanel;
        public Text roomID;
        public Text surplusRound;
        /// <summary>
        /// Play buttons. They are shown only when the turn reaches this client and hidden whenever
        /// any seat's play arrives.
        /// </summary>
        public GameObject playCardButtonParentObj;

        /// <summary>
        /// Round count read from the entry and reconnect replies.
        /// </summary>
        int totalRound;
        /// <summary>
        /// The Players entry at myIndex, reassigned each time the table is seated; FaPai deals
        /// cards only to this seat.
        /// </summary>
        public Players myPlayer;
        /// <summary>
        /// 首次加入房间返回数据
        /// </summary>
        public static AbsResponse _onResult;

        /// <summary>
        /// Cleared by StartGame after the first deal.
        /// </summary>
        bool isFirst = true;
        /// <summary>
        /// Keeps SendPrepareMsg looping; OnPrePareSuccess clears it when the server acknowledges
        /// the ready request.
        /// </summary>
        bool isNeedSendPrepareMsg = true;
        /// <summary>
        /// Parent of the fixed seat objects named "Player_" plus a Dir name, searched by
        /// GetPlayerByIndex.
        /// </summary>
        public Transform playerList;
        public Transform endRoomBtn;
        /// <summary>
        /// Cache of the dissolve-room panel, found by the "(Clone)" name Unity gives an
        /// instantiated prefab copy.
        /// </summary>
        GameObject dissmissRoomPanel;
        /// <summary>
        /// The two bid-warning tips, which replace each other. Showing the single-card warning
        /// destroys a pending two-card one, and the reverse.
        /// </summary>
        GameObject tipsObj;
        GameObject tipsBigObj;
        /// <summary>
        /// The order matters here. Card state is reset and handlers are bound before any seat is
        /// placed, and the players map is emptied before JoinRoomSuccessCallBack or
        /// PlayerReconnectInfo fills it.
        /// </summary>
        void Start()
        {
            // Signs in to the voice service with the WeChat name and the account uuid as a string.
            YunVaManager.inst.LoginYunVa(GlobalDataScript.getInstance().weChatName, GlobalDataScript.loginResponseData.account.uuid.ToString());
            // A finished voice download ends in DownAudioCall, which plays the file.
            YunVaManager.inst.DownLoadFileCallBack = DownAudioCall;

            YunVaManager.inst.DownLoadFileCallBack = DownAudioCall;
            // Voice errors surface as the one-second Tips panel.
            YunVaManager.inst.Error = ShowYunVaTips;
            // Set to true only by Open, after a reconnect sends joinRoom.
            isConnect = false;

            // Count - 1 >= i holds only for seats 0 to Count - 1, which keeps the indexer from
            // throwing on a seat that is still empty.
            for (int i = 0; i < 3; i++)
            {
                if ((players.Count - 1) >= i)
                {
                    players[i].CleanOutCardsAndShouPai();
                }
            }

            // Clears the last-played card count, its copy and the card lists shared through
            // GlobalDataScript, so nothing from an earlier hand reaches this one.
            GlobalDataScript.playerOutCardsHashtableNum = 0;
            GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
            GlobalDataScript.getInstance().previoursCardsData.Clear();
            GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();

            // Keeps the screen from dimming while the table is open.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Copies the enter-room reply kept in GlobalDataScript. JoinRoomSuccessCallBack and
            // SendPrepareMsg read it from here.
            playeScenePrefabScript._onResult = GlobalDataScript.OnEnterRoomRes;

            //播放游戏界面的背景音乐
            SoundCtrl.getInstance().playBGM();

            //监听服务器主动推送的消息
            SocketClients.Ins.Clear();
            // These bindings come after the Clear call above and before the reconnect or
            // first-entry branch at the end of Start.
            SocketClients.Ins.On(AbsResponse.Set_RoomInfo, SetRoomInfo);
            //游戏开始
            SocketClients.Ins.On(AbsResponse.Start_Game, StartGame);
            //某个玩家加入房间
            SocketClients.Ins.On(AbsResponse.Set_New_Player, NewPlayerJoin);
            //某个玩家出牌
            SocketClients.Ins.On(AbsResponse.Set_PlayCardPlayer, SetPlayCardPlayer);
            //某个玩家出牌
            SocketClients.Ins.On(AbsResponse.Set_PlayedCard, PlayerOutCards);
            //更新剩余牌
            SocketClients.Ins.On(AbsResponse.Set_RemainCards, SetRemainCards);
            //接收结算信息
            SocketClients.Ins.On(AbsResponse.Set_Settlement, SetTlement0);
            //玩家下线
            SocketClients.Ins.On(AbsResponse.Set_PlayerOffline, SetPlayerOffline);
            //玩家上线
            SocketClients.Ins.On(AbsResponse.Set_PlayerOnline, SetPlayerOnline);
            //房间销毁
            SocketClients.Ins.On(AbsResponse.Set_RoomDestroy, SetRoomDestroy);
            //发送预约的语音
            SocketClients.Ins.On(AbsResponse.Set_TipMsg, PlaySound);
            //获取玩家断线重连信息
            SocketClients.Ins.On(AbsResponse.Set_PlayerReconnectInfo, PlayerReconnectInfo);
            //玩家准备
            SocketClients.Ins.On(AbsResponse.Set_PlayerReady, SetPlayerReady);

            // A socket close goes to OnFailConnect, which starts the delayed reconnect.
            SocketClients.Ins.On("close", OnFailConnect);
            //有玩家报牌
            SocketClients.Ins.On(AbsResponse.Set_PlayerMark, SetPlayerMark);
            // 请求解散房间
            SocketClients.Ins.On(AbsResponse.Ser_ReqDestroyRoom, SetReqDestroyRoom);
            // 玩家退出房间
            SocketClients.Ins.On(AbsResponse.Ser_SetPlayerExitRoom, SetPlayerExitRoom);
            // 返回请求解散房间
            SocketClients.Ins.On(AbsResponse.Set_PlayerRespRoomReqForDestroy, SetPlayerRespRoomReqForDestroy);
            //  玩家发送准备完成
            SocketClients.Ins.On(AbsResponse.Ser_PlayerReadyOk, OnPrePareSuccess);
            //玩家解散房间弹框
            SocketClients.Ins.On(AbsResponse.Ser_ReqForDestroyInfo, ReqForDestroyInfo);
            // Throws if no object named "net" with a WxManager exists in the scene.
            wx = GameObject.Find("net").GetComponent<WxManager>();
            // Replaces the map after the cleanup loop above. Seats are filled again only through
            // SetPlayerData.
            players = new Dictionary<int, Players>();

            Debug.Log("start::::::");
            // isNeedReConnect is set by SetReConnectData after a rejoin. This branch rebuilds the
            // table from that snapshot and skips the ready loop.
            if (GlobalDataScript.getInstance().isNeedReConnect)
            {
                PlayerReconnectInfo(GlobalDataScript.getInstance().reConnectData);
                return;
            }
            // On a first entry the table is seated at once, so that a newcomer is placed from
            // this client's own seat, and the ready request is repeated until the server confirms
            // it with Ser_PlayerReadyOk.
            JoinRoomSuccessCallBack(_onResult);
            StartCoroutine(SendPrepareMsg());
        }

        /// <summary>
        /// Clearing the flag is what ends SendPrepareMsg: its loop and its inner check both test
        /// it.
        /// </summary>
        void OnPrePareSuccess(AbsResponse obj)
        {
            isNeedSendPrepareMsg = false;
            StopCoroutine(SendPrepareMsg());

        }
        /// <summary>
        /// Waits three seconds before each attempt, so the first ready request goes out three
        /// seconds after Start.
        /// </summary>
        IEnumerator SendPrepareMsg()
        {
            while (isNeedSendPrepareMsg)
            {
                yield return new WaitForSeconds(3.0f);
                // Checked again after the wait, because the acknowledgment may have cleared the
                // flag during those three seconds.
                if (isNeedSendPrepareMsg)
                {
                    // Seats the table again from the same stored reply. SetPlayerData overwrites
                    // each seat's entry, so repeating it gives the same map.
                    JoinRoomSuccessCallBack(_onResult);
                    Hashtable args = new Hashtable();
                    args["roomId"] = GlobalDataScript.loginResponseData.roomId2;
                    int uid = GlobalDataScript.loginResponseData.account.uuid;
                    // playerReady carries roomId2 and the account uuid. It is sent until
                    // Ser_PlayerReadyOk arrives.
                    SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "playerReady", args, uid));
                }

            }
        }

        //申请解散房间
        void ReqForDestroyInfo(AbsResponse onRes)
        {

            // Requester's display name; it goes on the panel as the first agreeing entry.
            string playerName = onRes.table.GetString("repPlayer");

            // Loads the dissolve panel as a child of this scene before the cached reference is
            // looked up.
            GameObjectManagerScript.getInstance().LoadPerfabByName("PanelDissmissRoom", this.transform);
            bool isMy = false;
            // Found once and kept; SetSettlement destroys it when a settlement arrives.
            if (dissmissRoomPanel == null)
            {
                dissmissRoomPanel = GameObject.Find("PanelDissmissRoom(Clone)");
            }
            //请求申请人不显示同意拒绝按钮
            if (onRes.table.GetString("repPlayer") == players[myIndex].PlayerName.text)
            {
                // The requester is recognised by comparing display names, so it depends on this
                // seat's shown name equalling the name the server sends.
                isMy = true;
                dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetButtonActive();
            }


            // The requester is listed with true, that is, as agreeing.
            dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetText(playerName, true, isMy);

            // okIdx lists players who have already agreed. Each entry is a map whose "name" is
            // added as agreeing, so a panel opened late shows earlier answers.
            ArrayList table = onRes.table.GetList("okIdx");
            for (int i = 0; i < table.Count; i++)
            {
                HashtableEx ht = new HashtableEx((Hashtable)table[i]);
                dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetText(ht.GetString("name"), true, isMy);
            }
        }

        /// <summary>
        /// Bound in Start as the voice service's download callback.
        /// </summary>
        void DownAudioCall(string path)
        {
            YunVaManager.inst.PlayVoice(path);
        }
        /// <summary>
        /// Timer2 hides the panel again after one second. A second error within that second starts
        /// another timer.
        /// </summary>
        public void ShowYunVaTips()
        {
            Tips.SetActive(true);
            Timer2.AddEvent(1f, () =>
            {
                Tips.SetActive(false);
            });
        }

        //玩家退出房间
        private void SetPlayerExitRoom(AbsResponse res)
        {
            // Server seat is 1-based; subtracting one gives the key in players.
            int playerIndex = res.table.GetInt("playerIndex") - 1;
            players[playerIndex].RemovePlayerSMag();
        }
        //发起解散房间
        public void SetReqDestroyRoom(AbsResponse onRes)
        {
            // Reads the requester's seat and name. The lookup throws if that seat was never
            // placed.
            int playerIndex = onRes.table.GetInt("playerIndex");
            string playerName = players[playerIndex - 1].PlayerName.text;
            GameObjectManagerScript.getInstance().LoadPerfabByName("PanelDissmissRoom", this.transform);
            bool isMy = false;
            if (dissmissRoomPanel == null)
            {
                dissmissRoomPanel = GameObject.Find("PanelDissmissRoom(Clone)");
            }
            //请求申请人不显示同意拒绝按钮
            if ((playerIndex - 1) == myIndex)
            {
                isMy = true;
                dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetButtonActive();
            }

            dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetText(playerName, true, isMy);
        }
        //返回请求解散房间
        public void SetPlayerRespRoomReqForDestroy(AbsResponse onRes)
        {
            // An answer to a dissolve request. ok false records a refusal for that player.
            int playerIndex = onRes.table.GetInt("playerIndex");
            string playerName = players[playerIndex - 1].PlayerName.text;
            bool ok = onRes.table.GetBoolean("ok");

            // Assumes the panel already exists from SetReqDestroyRoom or ReqForDestroyInfo.
            // Nothing is loaded here.
            if (dissmissRoomPanel == null)
            {
                dissmissRoomPanel = GameObject.Find("PanelDissmissRoom(Clone)");
            }
            bool isMy = false;
            if ((playerIndex - 1) == myIndex)
            {
                isMy = true;
            }

            dissmissRoomPanel.GetComponent<PanelDissmissRoomScript>().SetText(playerName, ok, isMy);
            //  {playerIndex=", ok=ok (true/false)}
        }

        //使用输入法输入发送的语音
        public void PlaySound(AbsResponse onRes)
        {
            // The sender's sex picks the voice for the preset sounds below.
            int playerIndex = onRes.table.GetInt("playerIndex") - 1;
            int sex = players[playerIndex].config.account.sex;
            int msgId = onRes.table.GetInt("msgId");
            string msg = onRes.table.GetString("msg");
            if (msg != null)
            {
                // -1 -为语音 -2 - 为文字
                if (msgId == -1)
                {
                    // A voice message arrives as "file|seconds". The first part is downloaded,
                    // which ends in DownAudioCall. The second part, an integer, sets how long the
                    // sound marker stays on the seat.
                    string[] msgArray = msg.Split('|');
                    int second = int.Parse(msgArray[1]);
                    YunVaManager.inst.DownLoadfilePath(msgArray[0]);
                    players[playerIndex].SetState("sound", true, second);
                }
                else if (msgId == -2)
                {

                    string txtMessage = onRes.table.GetString("msg");
                    // Longer than 27 characters are cut to the first 26 plus "...". A 30-character
                    // message shows as 29 characters.
                    if (txtMessage.Length > 27)
                    {
                        txtMessage = txtMessage.Substring(0, 26) + "...";
                    }

                    players[playerIndex].SetChatPanelData(txtMessage);

                }
                else if (msgId >= 1 && msgId <= 8)
                {
                    // Ids 1 to 8 each play a preset clip, show the speaking marker for 2, and put
                    // a fixed phrase in the chat bubble.
                    SoundCtrl.getInstance().playMessageBoxSound(sex, msgId);
                    players[playerIndex].SetState("sound", true, 2);
                    if (msgId == 1)
                    {
                        string c = "赶紧闹啥，你磨蹭啥呢，把...";
                        players[playerIndex].SetChatPanelData(c);
                    }
                    else if (msgId == 2)
                    {
                        string s = "你是丫头还是嘎子？ ";
                        players[playerIndex].SetChatPanelData(s);
                    }
                    else if (msgId == 3)
                    {
                        string m = "你这个牌出的太美气了！";
                        players[playerIndex].SetChatPanelData(m);
                    }
                    else if (msgId == 4)
                    {
                        string k = "这是瞌睡遇上枕头了. ";
                        players[playerIndex].SetChatPanelData(k);
                    }
                    else if (msgId == 5)
                    {
                        string a = "你的牌还能在弯西点不？";
                        players[playerIndex].SetChatPanelData(a);
                    }
                    else if (msgId == 6)
                    {
                        string b = "你这么心疼，你家人知道不？ ";
                        players[playerIndex].SetChatPanelData(b);
                    }
                    else if (msgId == 7)
                    {
                        string d = "急的我抠腔子呢.";
                        players[playerIndex].SetChatPanelData(d);
                    }
                    else if (msgId == 8)
                    {
                        string d = "心甩的，我以为又是老麻子呢.";
                        players[playerIndex].SetChatPanelData(d);
                    }

                }
                else
                {
                    // Any other id, including 0 and ids above 8, only plays its clip and shows the
                    // marker.
                    SoundCtrl.getInstance().playMessageBoxSound(sex, msgId);
                    players[playerIndex].SetState("sound", true, 2);
                }

                Debug.Log("ind:::" + playerIndex);
            }

        }


        //玩家报牌
        void SetPlayerMark(AbsResponse onRes)
        {
            // The server's own comment gives 1 for one card left and 2 for two. The number is
            // shown on the seat's mark badge.
            int mark = onRes.table.GetInt("mark");//1,报单;2,报双张
            int playerIndex = onRes.table.GetInt("playerIndex");//报牌的用户

            // playerIndex stays 1-based in this method, hence the - 1 on every lookup.
            players[playerIndex - 1].markGameObject.SetActive(true);
            players[playerIndex - 1].markNumText.text = mark.ToString();
            int sex = players[playerIndex - 1].config.account.sex;
            SoundCtrl.getInstance().playBaoPaiSound(mark, sex);
            // The warnings below are raised only if the turn is this client's at the moment the
            // mark arrives. SetPlayCardPlayer runs the same scan when the turn reaches this client
            // later.
            if (currentIndex == myIndex)
            {

                for (int i = 0; i < players.Count; i++)
                {
                    // Loops i from 0 to Count - 1, so it expects the keys to be exactly 0 to Count
                    // - 1.
                    if (players[i].markNumText.text == "2" || players[i].markNumText.text == "1")
                    {
                        if (players[i].markNumText.text == "1")
                        {
                            GlobalDataScript.getInstance().isHavePlayerBaoPai = true;
                            // The warning skips this client's own mark by comparing the seat name
                            // with the account nickname.
                            if (players[i].PlayerName.text != GlobalDataScript.loginResponseData.account.nickname)
                            {
                                if (tipsObj != null)
                                {
                                    Destroy(tipsObj);
                                }
                                tipsBigObj = GameObjectManagerScript.getInstance().LoadTipPanel("已有玩家报单，请出最大单张，当前出牌有可能放水包牌!", "CardsBigTip", null, 3);
                            }
                        }
                        if (players[i].markNumText.text == "2" && players[i].PlayerName.text != GlobalDataScript.loginResponseData.account.nickname)
                        {
                            if (tipsBigObj != null)
                            {
                                Destroy(tipsBigObj);
                            }
                            tipsObj = GameObjectManagerScript.getInstance().LoadTipPanel("已有玩家报2张，当前出牌有可能放水包牌!", "CardsBigTip", null, 3);
                        }
                        // The seat in direction R is the one whose mark sets the next-player
                        // flags. Those flags are only set here and in SetPlayCardPlayer, and
                        // StartGame clears them.
                        if (players[i].dir == Dir.R)
                        {
                            if (players[i].markNumText.text == "1" || players[i].markNumText.text == "2")
                            {
                                GlobalDataScript.getInstance().isTheNextPlayerBaoPai = true;
                                if (players[i].markNumText.text == "1")
                                {
                                    GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 1;
                                }
                                else
                                {
                                    GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 2;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing once isGameOver is set, so Close and the last-round settlement end the
        /// reconnect cycle.
        /// </summary>
        public void OnFailConnect(AbsResponse onRes = null)
        {
            if (isGameOver)
            {
                return;
            }
            Debug.Log(" OnFailConnect  ");
            // Removes every "open" handler before one Open is bound in the timer below, so
            // repeated closes do not stack Open handlers.
            SocketClients.Ins.OffAll("open");
            // Reconnects four seconds after the close.
            Timer2.AddEvent(4, () =>
            {
                Debug.Log(" connect Open-1  ");
                SocketClients.Ins.On("open", Open);
                SocketClients.Ins.Connect();
            });
        }
        /// <summary>
        /// Retries the connection after 1.5 seconds.
        /// </summary>
        void Error(AbsResponse res)
        {
            Timer2.AddEvent(1.5f, () =>
            {
                SocketClients.Ins.Connect();
            });
        }

        static System.Action dr;
        bool isConnect;
        bool isGameOver;
        bool isReConnect;
        /// <summary>
        /// isReConnect blocks a second joinRoom until EnterRoomCall or PlayerReconnectInfo clears
        /// it.
        /// </summary>
        void Open(AbsResponse res)
        {
            if (isReConnect)
            {
                return;
            }
            if (isGameOver)
            {
                return;
            }
            isReConnect = true;
            Hashtable ht = new Hashtable();
            ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;

            // Both replies are bound before joinRoom is sent. EnterRoomCall replays whatever
            // SetReConnectData stored, so it depends on the snapshot push arriving before the room
            // reply.
            SocketClients.Ins.OnOne(AbsResponse.On_ROOM, EnterRoomCall);
            SocketClients.Ins.OnOne(AbsResponse.Set_PlayerReconnectInfo, SetReConnectData);
            // Rejoins with roomId2, as the ready and dissolve requests do.
            SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "joinRoom", ht));
            isConnect = true;
            isGameOver = false;
        }
        void SetReConnectData(AbsResponse onRes)
        {
            GlobalDataScript.getInstance().reConnectData = onRes;
            GlobalDataScript.getInstance().isNeedReConnect = true;
        }
        bool isOpen;
        void EnterRoomCall(AbsResponse onRes)
        {
            isReConnect = false;
            // 52 and 101 show "room does not exist" and "room is full". Any nonzero code then
            // tells the login connection the player left the room, using roomId rather than
            // roomId2.
            if (onRes.code == 52)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("房间不存在", "TipPanel", null, 1);
            }
            else if (onRes.code == 101)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("房间已满", "TipPanel", null, 1);
            }
            if (onRes.code != 0)
            {
                Hashtable ht = new Hashtable();
                ht["roomId"] = GlobalDataScript.loginResponseData.roomId;
                SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerExitRoom", ht));
            }
            else
            {
                // On success the login connection is told the player joined, the open and error
                // handlers are removed, card state is reset, and the stored snapshot is replayed.
                Hashtable ht = new Hashtable();
                ht["roomId"] = GlobalDataScript.loginResponseData.roomId;
                SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerJoinedRoom", ht));

                isOpen = false;
                SocketClients.Ins.Off("open", Open);
                SocketClients.Ins.Off("error", Error);


                GlobalDataScript.playerOutCardsHashtableNum = 0;
                GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
                GlobalDataScript.getInstance().previoursCardsData.Clear();
                GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();

                PlayerReconnectInfo(GlobalDataScript.getInstance().reConnectData);

            }

        }

        /// <summary>
        /// 玩家准备
        /// </summary>
        /// <param name="onRes"></param>
        public void SetPlayerReady(AbsResponse onRes)
        {
            // Shows the ready marker on that seat. The seat must already be placed.
            int playerIndex = onRes.table.GetInt("playerIndex");
            players[playerIndex - 1].SetState("prepare", true, 2);
        }
        /// <summary>
        /// 房间销毁
        /// </summary>
        /// <param name="onRes"></param>
        public void SetRoomDestroy(AbsResponse onRes)
        {
            // After the last-round result canLoading is false, and the destroy push is ignored.
            if (canLoading)
            {
                Debug.Log("关闭");
                Close();
            }

        }
        public void OnClickPlaySoundButton()
        {
            GameObjectManagerScript.getInstance().LoadPerfabByName("PanelSound", transform);
        }

        /// <summary>
        /// isGameOver is set first so that a close raised by the socket shutdown finds
        /// OnFailConnect returning early.
        /// </summary>
        public void Close()
        {
            isGameOver = true;
            SocketClients.Ins.Clear();
            SocketClients.Ins.Close();
            GlobalDataScript.playerOutCardsHashtableNum = 0;
            GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
            GlobalDataScript.getInstance().previoursCardsData.Clear();
            GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();
            // Cleared so that the next entry into this scene takes the first-entry path in Start
            // rather than replaying an old snapshot.
            GlobalDataScript.getInstance().isNeedReConnect = false;
            SceneManager.LoadScene("MainScene");
        }
        /// <summary>
        /// 玩家下线
        /// </summary>
        /// <param name="onRes"></param>
        public void SetPlayerOffline(AbsResponse onRes)
        {
            // Marks the seat as disconnected; SetPlayerOnline clears the mark.
            int playerIndex = onRes.table.GetInt("playerIndex");
            players[playerIndex - 1].SetDiaoxianActive(true);
        }
        /// <summary>
        /// 玩家上线
        /// </summary>
        /// <param name="onRes"></param>
        public void SetPlayerOnline(AbsResponse onRes)
        {
            int playerIndex = onRes.table.GetInt("playerIndex");
            players[playerIndex - 1].SetDiaoxianActive(false);
        }

        /// <summary>
        /// Holds the settlement reply between SetTlement0 and the delayed SetSettlement.
        /// </summary>
        AbsResponse jiesuanRes;

        /// <summary>
        /// Only one reply is kept; a second settlement within the delay replaces the first before
        /// it is shown.
        /// </summary>
        void SetTlement0(AbsResponse onRes)
        {
            jiesuanRes = onRes;
            StartCoroutine(SetTlement());
        }
        /// <summary>
        /// Waits one second before the result panel appears.
        /// </summary>
        IEnumerator SetTlement()
        {
            Debug.Log("SetTlement       :::");
            yield return new WaitForSeconds(1.0f);
            SetSettlement();

        }
        /// <summary>
        /// 结算
        /// </summary>
        public void SetSettlement()
        {
            // Reads the reply stored by SetTlement0. This method is only reached through the
            // coroutine, after that field is set.
            AbsResponse onRes = jiesuanRes;
            if (dissmissRoomPanel != null)
            {
                Destroy(dissmissRoomPanel.gameObject);
            }
            GlobalDataScript.playerOutCardsHashtableNum = 0;
            GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
            GlobalDataScript.getInstance().previoursCardsData.Clear();
            GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();
            bool isLastRound = onRes.table.GetBoolean("isLastRound");
            // Clears seats 0 to 2 by key, so all three seats must be placed.
            for (int i = 0; i < 3; i++)
            {
                players[i].CleanOutCardsAndShouPai();
            }
            if (isLastRound)
            {
                // On the last round the full result is shown and isGameOver is set, which stops
                // reconnects after the table closes.
                canLoading = false;

                GameObject JiesuanPanel = GameObjectManagerScript.getInstance().LoadPerfabByName("GameResultPanel", this.transform);
                // The local named players hides the field; the loop below reaches the seats
                // through this.players.
                HashtableEx players = new HashtableEx(onRes.table.GetMap("players"));
                JiesuanPanel.GetComponent<GameResultJieSuan>().SetData(players, "JieShuan_All");
                isGameOver = true;

            }
            else
            {
                GameObject JiesuanPanel = GameObjectManagerScript.getInstance().LoadPerfabByName("GameResultPanel", this.transform);
                HashtableEx players = new HashtableEx(onRes.table.GetMap("players"));
                JiesuanPanel.GetComponent<GameResultJieSuan>().SetData(players, "JieShuan_DanJu");
                // Score maps are keyed "1" to "3". Each seat's integral becomes its shown score;
                // the map for key i goes to seat i - 1.
                for (int i = 1; i < 4; i++)
                {
                    HashtableEx ht = new HashtableEx(players.GetMap(i.ToString()));
                    this.players[i - 1].score.text = ht.GetInt("integral").ToString();
                }
            }
            // Also ends SendPrepareMsg if it is still looping.
            StopAllCoroutines();
        }
        /// <summary>
        /// 更新剩余牌
        /// </summary>
        /// <param name="onRes"></param>
        public void SetRemainCards(AbsResponse onRes)
        {


        }
        /// <summary>
        /// 转出牌权
        /// </summary>
        /// <param name="onRes"></param>
        public void SetPlayCardPlayer(AbsResponse onRes)
        {
            // Gives the turn to this seat. Only this seat's clock is shown.
            int playerIndex = onRes.table.GetInt("playerIndex") - 1;
            this.currentIndex = playerIndex;
            players[playerIndex].RemoveParentChilds();
            for (int i = 0; i < players.Count; i++)
            {
                if (i == playerIndex)
                {
                    players[i].SetClockActive(true);
                }
                else
                {
                    players[i].SetClockActive(false);
                }
            }

            // The rest runs only when the turn is this client's.
            if (currentIndex == myIndex)
            {

                // Same scan as in SetPlayerMark, repeated here so the warnings appear each time
                // the turn reaches this client.
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].markNumText.text == "2" || players[i].markNumText.text == "1")
                    {
                        if (players[i].markNumText.text == "1")
                        {
                            GlobalDataScript.getInstance().isHavePlayerBaoPai = true;
                            if (players[i].PlayerName.text != GlobalDataScript.loginResponseData.account.nickname)
                            {
                                if (tipsObj != null)
                                {
                                    Destroy(tipsObj);
                                }
                                tipsBigObj = GameObjectManagerScript.getInstance().LoadTipPanel("已有玩家报单，请出最大单张，当前出牌有可能放水包牌!", "CardsBigTip", null, 3);
                            }
                        }
                        if (players[i].markNumText.text == "2" && players[i].PlayerName.text != GlobalDataScript.loginResponseData.account.nickname)
                        {
                            if (tipsBigObj != null)
                            {
                                Destroy(tipsBigObj);
                            }
                            tipsObj = GameObjectManagerScript.getInstance().LoadTipPanel("已有玩家报2张，当前出牌有可能放水包牌!", "CardsBigTip", null, 3);
                        }

                        if (players[i].dir == Dir.R)
                        {
                            if (players[i].markNumText.text == "1" || players[i].markNumText.text == "2")
                            {
                                GlobalDataScript.getInstance().isTheNextPlayerBaoPai = true;
                                if (players[i].markNumText.text == "1")
                                {
                                    GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 1;

                                }
                                else
                                {
                                    GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 2;
                                }

                            }
                        }
                    }
                }


                // isFrist from the server marks a free lead. On a free lead the pass button is
                // hidden.
                GlobalDataScript.getInstance().isFirstOutCard = onRes.table.GetBoolean("isFrist");
                if (GlobalDataScript.getInstance().isFirstOutCard)
                {
                    players[playerIndex].SetBuChuButtonActive(false);
                }
                else
                {
                    // previoursOutCardIndex changes only when a seat plays cards, not when it
                    // passes. If it still equals this client's seat, the others passed, so the
                    // previous play is cleared and this client leads without a pass button.
                    if (GlobalDataScript.getInstance().previoursOutCardIndex != GlobalDataScript.getInstance().myIndex)
                    {
                        players[playerIndex].SetBuChuButtonActive(true);
                    }
                    else
                    {
                        GlobalDataScript.getInstance().previoursCardsData.Clear();
                        GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
                        players[playerIndex].SetBuChuButtonActive(false);
                    }
                }
                playCardButtonParentObj.SetActive(true);
            }
        }
        /// <summary>
        /// 新玩家加入房间
        /// </summary>
        /// <param name="onRes"></param>
        public void NewPlayerJoin(AbsResponse onRes)
        {
            // Builds the newcomer's data and places it at its 0-based seat.
            AvatarVO vo = new AvatarVO(new HashtableEx(onRes.table.GetMap("playerInfo")));
            SetPlayerData(vo, onRes.table.GetInt("playerIndex") - 1);
        }

        /// <summary>
        /// Plain membership test; StartGame uses it on nicknames to keep each name once.
        /// </summary>
        public bool ListIsExistIP(List<string> list, string ip)
        {
            if (list.Contains(ip))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        /// <param name="onRes"></param>
        /// 
        public void StartGame(AbsResponse onRes)
        {
            // Collects the nickname of every seat that shares its IP with another seat. If seats 0
            // and 2 share an IP, both names are added once and the tip reads "name0 name2
            // 他们的IP相同".
            List<string> tips = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Reads seats 0 to 2, so all three must be placed before the game starts.
                    if (players[i].config.IP.Equals(players[j].config.IP) && i != j)
                    {
                        string tip1 = players[i].config.account.nickname;
                        string tip2 = players[j].config.account.nickname;
                        if (!ListIsExistIP(tips, tip1))
                        {
                            tips.Add(tip1);
                        }
                        if (!ListIsExistIP(tips, tip2))
                        {
                            tips.Add(tip2);
                        }
                    }
                }
            }
            string strInfo = string.Empty;
            for (int i = 0; i < tips.Count; i++)
            {
                strInfo = strInfo + tips[i] + " ";
            }
            // The IP tip appears only when names were found and the data payload's isFrist is
            // true.
            if (strInfo.Length > 0 && onRes.data.GetBoolean("isFrist"))
            {
                GameObjectManagerScript.getInstance().LoadTipPanel(string.Format("{0}他们的IP相同", strInfo), "TipPanel", null, 2);
            }
            // A new hand starts with no bids and no warnings.
            GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 0;
            GlobalDataScript.getInstance().isTheNextPlayerBaoPai = false;
            GlobalDataScript.getInstance().isHavePlayerBaoPai = false;
            for (int i = 0; i < 3; i++)
            {
                players[i].CleanOutCardsAndShouPai();
                if (players[i].fangzhubo && isFirst)
                {
                    isFirst = false;
                }
            }
            if (endRoomBtn != null)
            {
                endRoomBtn.gameObject.SetActive(true);
            }
            // Deals this client's cards and hides the waiting panel and ready markers.
            FaPai(onRes.table.GetList("cards"));
            foreach (var item in players.Values)
            {
                item.boomCannotPlay = false;
            }
            isFirst = false;
            GlobalDataScript.getInstance().isFirstOutCard = onRes.data.GetBoolean("isFrist");
            // Sets from the dealt cards whether this client holds four 3s.
            GlobalDataScript.getInstance().isHaveFour3Boom = PlayOutCardJudge.getInstance().PlayerCardsIsContainFour3(onRes.table.GetList("cards"));
        }

        /// <summary>
        /// Builds the share title and message from roomId and sends them with t2d through the
        /// WeChat manager.
        /// </summary>
        public void inventFriends()
        {
            int roomId = GlobalDataScript.loginResponseData.roomId;
            string msg = "房间号：" + roomId + "，约局等你来捉老麻子，速来。";
            wx.inviteFriend(false, "欢乐老麻子 房间号：" + roomId.ToString(), "http://down.example", msg, t2d);
        }
        /// <summary>
        /// 加入房间成功
        /// </summary>
        /// <param name="onRes"></param>
        /// 
        public void JoinRoomSuccessCallBack(AbsResponse onRes)
        {
            // Owner flag from the reply; it is copied to this seat's fangzhubo at the end.
            GlobalDataScript.getInstance().isfangzhu = onRes.table.GetBoolean("isTheOwner");
            waitPlayerPanel.gameObject.SetActive(true);
            roomID.text = "房间号:" + GlobalDataScript.loginResponseData.roomId.ToString();
            // Without a players map only the waiting panel and room number are shown.
            if (!onRes.table.ContainsKey("players"))
            {
                return;
            }
            List<AvatarVO> avatars = new List<AvatarVO>();
            HashtableEx hts = new HashtableEx(onRes.table.GetMap("players"));
            // Seat maps "1" to "3" are read in order. A missing one is skipped and the list closes
            // up.
            totalRound = onRes.table.GetInt("totalRound");
            #region ht
            System.Collections.Hashtable ht = hts.GetMap("1");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            ht = hts.GetMap("2");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            ht = hts.GetMap("3");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            #endregion
            // myIndex is this account's position in that list. It equals the seat number minus one
            // while the seats are filled from 1 without gaps.
            for (int i = 0; i < avatars.Count; i++)
            {
                if (avatars[i].account.uuid == GlobalDataScript.loginResponseData.account.uuid)
                {
                    myIndex = i;

                    break;
                }
            }

            // myIndex must be set before this loop, because GetDir places every seat relative to
            // it.
            for (int i = 0; i < avatars.Count; i++)
            {
                SetPlayerData(avatars[i], i);
            }

            // Throws KeyNotFoundException if this account's uuid was not among the seats.
            myPlayer = players[myIndex];
            myPlayer.fangzhubo = GlobalDataScript.getInstance().isfangzhu;
            GlobalDataScript.getInstance().myIndex = myIndex;
        }

        public void PlayerOutCards(AbsResponse onRes)
        {
            //清空牌
            if (playCardButtonParentObj != null)
            {
                playCardButtonParentObj.SetActive(false);
            }
            // Any play, pass or not, hides this client's play buttons first.
            int playerIndex = onRes.table.GetInt("playerIndex") - 1;
            List<GlobalDataScript.ServerCardsDataStruct> list = new List<GlobalDataScript.ServerCardsDataStruct>();
            int sex = players[playerIndex].config.account.sex;
            // A null card list is a pass. It plays sound type 0, matches no effect in SoundType,
            // and shows the pass on the seat.
            if (onRes.table.GetList("cards") == null)
            {
                SoundType(sex, 0, null);
                players[playerIndex].OutCard(null);
            }
            else
            {
                int playCardType = onRes.table.GetInt("playCardType");
                // The played hand becomes the one to beat. Its count, seat and card maps go to
                // GlobalDataScript; they are cleared again in SetPlayCardPlayer if the lead comes
                // back to this player.
                GlobalDataScript.playerOutCardsHashtableNum = onRes.table.GetInt("num");
                GlobalDataScript.getInstance().previoursOutCardIndex = playerIndex;
                list = DataDealScript.CardsDataDeal(onRes.table.GetList("cards"));
                GlobalDataScript.playerPrevioursOutCardsHashtableNum = onRes.table.GetInt("num");
                GlobalDataScript.getInstance().previoursCardsData = DataDealScript.HashtableListToHashtableExList(onRes.table.GetList("cards"));
                SoundType(sex, playCardType, GlobalDataScript.getInstance().previoursCardsData);
                players[playerIndex].OutCard(list);
            }
        }
        /// <summary>
        /// The sound is played for every type; the switch only picks an effect object.
        /// </summary>
        public void SoundType(int sex, int soundType, ArrayList list = null)
        {
            SoundCtrl.getInstance().SoundType(sex, soundType, list);

            switch (soundType)
            {
                case 100://连牌
                    if (lianpai)
                    {
                        lianpai.SetActive(false);
                        // Turning an effect off and on again fires its OnEnable, so the effect
                        // replays even if it is still active from the last play.
                        lianpai.SetActive(true);
                    }

                    break;
                case 101://连对
                    liandui.SetActive(false);
                    liandui.SetActive(true);
                    break;
                case 102:
                    feiji.SetActive(false);
                    feiji.SetActive(true);
                    break;
                case 103:
                    sidaier.SetActive(false);
                    sidaier.SetActive(true);
                    break;
                case 104:
                    // Type 104 expects at least two card maps. A group with num 1 shows sandaiyi,
                    // and one with num 2 shows sandaier.
                    HashtableEx ht1 = (HashtableEx)list[0];
                    HashtableEx ht2 = (HashtableEx)list[1];
                    if (ht1.GetInt("num") == 1 || ht2.GetInt("num") == 1)
                    {
                        sandaiyi.SetActive(false);
                        sandaiyi.SetActive(true);
                    }
                    else if (ht1.GetInt("num") == 2 || ht2.GetInt("num") == 2)
                    {
                        sandaier.SetActive(false);
                        sandaier.SetActive(true);
                    }
                    break;
                case 105://炸弹
                    zhadan.SetActive(false);
                    zhadan.SetActive(true);
                    break;
                default://过牌与单牌
                    break;
            }

        }

        /// <summary>
        /// Clears the ready markers, hides the waiting panel, and gives the converted cards to
        /// myPlayer only; the other seats get no cards here.
        /// </summary>
        void FaPai(ArrayList list)
        {
            foreach (Players item in players.Values)
            {
                item.SetState("prepare", false);
            }
            waitPlayerPanel.gameObject.SetActive(false);
            List<GlobalDataScript.ServerCardsDataStruct> li = DataDealScript.CardsDataDeal(list);
            myPlayer.SetCards(li);


        }
        /// <summary>
        /// 连接服务器
        /// </summary>
        public void Connect()
        {
            // A stored reply holding "curPlay" is a game in progress and is rebuilt as a
            // reconnect. Otherwise it is treated as a plain room entry.
            if (playeScenePrefabScript._onResult.table.ContainsKey("curPlay"))
            {
                PlayerReconnectInfo(_onResult);

            }
            else
            {
                EnterRoom(playeScenePrefabScript._onResult);
            }
        }
        /// <summary>
        /// 获取玩家断线重连信息
        /// </summary>
        /// <param name="onRes"></param>
        public void PlayerReconnectInfo(AbsResponse onRes)
        {
            // Seat rebuild from a snapshot. It clears every seat, places players from seat maps
            // "1" to "3", then restores this client's hand, the last play, the turn clock and the
            // remaining-round text.
            foreach (var item in players.Values)
            {
                item.CleanOutCardsAndShouPai();
            }
            // Clearing the flag lets a later Open send joinRoom again.
            isReConnect = false;
            waitPlayerPanel.gameObject.SetActive(false);

            roomID.text = "房号:" + GlobalDataScript.loginResponseData.roomId.ToString();
            HashtableEx hts = onRes.table.GetMapEx("players");
            // Unlike JoinRoomSuccessCallBack, this seat comes straight from the server's 1-based
            // playerIndex.
            myIndex = onRes.table.GetInt("playerIndex") - 1;

            GlobalDataScript.getInstance().isfangzhu = onRes.table.GetBoolean("isTheOwner");
            for (int i = 0; i < 3; i++)
            {

                HashtableEx ht = hts.GetMapEx((i + 1).ToString());
                // Stops at the first seat without "info", so seats after an empty one are not
                // placed.
                if (ht["info"] == null)
                {
                    break;
                }
                AvatarVO avatar = new AvatarVO(ht.GetMapEx("info"));
                avatar.scores = ht.GetInt("integral");
                SetPlayerData(avatar, i);
            }
            // With fewer than three seats the waiting panel shows. The owner gets the jiesan
            // button and the others get tuichu.
            if (players.Count < 3)
            {
                if (GlobalDataScript.getInstance().isfangzhu)
                {
                    waitPlayerPanel.SetActive(true);
                    players[myIndex].jiesan.gameObject.SetActive(true);
                    players[myIndex].tuichu.gameObject.SetActive(false);
                }
                else
                {
                    waitPlayerPanel.SetActive(true);
                    players[myIndex].jiesan.gameObject.SetActive(false);
                    players[myIndex].tuichu.gameObject.SetActive(true);

                }
            }
            myPlayer = players[myIndex];
            endRoomBtn.gameObject.SetActive(true);
            // An empty hand means no game is in progress; the method returns before the last play,
            // the turn and the deal.
            int length = hts.GetMapEx((myIndex + 1).ToString()).GetList("cards").Count;
            players[myIndex].boomCannotPlay = hts.GetMapEx((myIndex + 1).ToString()).GetBoolean("isNotBomb");
            if (length == 0)
            {
                return;
            }

            // Seat of the last play, 0-based. It also becomes previoursOutCardIndex for the pass
            // check below.
            int playCardPlayerIndex = onRes.table.GetInt("playCardPlayerIndex");
            int i1 = playCardPlayerIndex - 1;
            GlobalDataScript.getInstance().previoursOutCardIndex = i1;

            GlobalDataScript.getInstance().myIndex = myIndex;
            List<GlobalDataScript.ServerCardsDataStruct> ae = new List<GlobalDataScript.ServerCardsDataStruct>();
            // If there is a last play, it is shown on that seat and becomes the hand to beat.
            if (onRes.table.GetMapEx("curPokers").GetList("cards") != null)
            {
                ae = DataDealScript.CardsDataDeal(onRes.table.GetMapEx("curPokers").GetList("cards"));
                GlobalDataScript.playerOutCardsHashtableNum = onRes.table.GetMapEx("curPokers").GetInt("num");
                GlobalDataScript.getInstance().previoursCardsData = DataDealScript.HashtableListToHashtableExList(onRes.table.GetMapEx("curPokers").GetList("cards"));
                players[i1].OutCard(ae);
                GlobalDataScript.playerPrevioursOutCardsHashtableNum = onRes.table.GetMapEx("curPokers").GetInt("num");
            }
            if (onRes.table.GetMapEx("curPokers") == null)
            {
                return;
            }
            // Shows the clock on the current seat; if it is this client's, the pass rules follow
            // as in SetPlayCardPlayer.
            int curPlayer = onRes.table.GetInt("curPlay") - 1;
            for (int i = 0; i < players.Count; i++)
            {
                if (i == curPlayer)
                {
                    players[i].SetClockActive(true);
                }
                else
                {
                    players[i].SetClockActive(false);
                }
            }
            this.currentIndex = curPlayer;
            if (curPlayer == myIndex)
            {
                players[curPlayer].CleanOutCards();
                GlobalDataScript.getInstance().isFirstOutCard = onRes.table.GetBoolean("isFrist");
                if (GlobalDataScript.getInstance().isFirstOutCard)
                {
                    players[curPlayer].SetBuChuButtonActive(false);
                }
                else
                {
                    // The pass button goes on the seat whose turn it is, this client's own.
                    if (GlobalDataScript.getInstance().previoursOutCardIndex != GlobalDataScript.getInstance().myIndex)
                    {
                        players[curPlayer].SetBuChuButtonActive(true);
                    }
                    else
                    {
                        // The previous play is this client's own, so it is dropped and this client
                        // leads.
                        GlobalDataScript.getInstance().previoursCardsData.Clear();
                        GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
                        players[i1].SetBuChuButtonActive(false);
                    }
                }
                playCardButtonParentObj.SetActive(true);

            }

            // The four-3s check and the deal both use this client's own seat map.
            GlobalDataScript.getInstance().isHaveFour3Boom = PlayOutCardJudge.getInstance().PlayerCardsIsContainFour3(hts.GetMapEx((myIndex + 1).ToString()).GetList("cards"));
            FaPai(hts.GetMapEx((myIndex + 1).ToString()).GetList("cards"));

            // Updates the remaining-round text from the snapshot.
            totalRound = onRes.table.GetInt("totalRound");
            SetRoomInfo(onRes);
        }
        public void SetRoomInfo(AbsResponse onRes)
        {
            if (surplusRound != null)
            {
                int totalRound = onRes.table.GetInt("totalRound");
                surplusRound.gameObject.SetActive(true);
                // Remaining rounds are totalRound minus round. With totalRound 8 and round 3 the
                // text reads "剩5局".
                surplusRound.text = string.Format("剩{0}局", totalRound - onRes.table.GetInt("round"));
            }
        }
        /// <summary>
        /// Finds the seat object for this index, binds the avatar to it, stores it under ind and
        /// shows its ready marker; a second call for the same index overwrites the entry.
        /// </summary>
        public void SetPlayerData(AvatarVO avatar, int ind, bool fangzhu = false)
        {
            Players p = GetPlayerByIndex(ind);
            p.Init(this, avatar);
            players[ind] = p;
            p.SetState("prepare", true);
        }

        public Dir GetDir(int ind)
        {
            var count = System.Enum.GetNames(typeof(Dir)).Length;
            // The cast uses the enum's numeric values, counted from this client's seat. If Dir has
            // three names and myIndex is 2, seat 0 gives (0 - 2 + 3) % 3 = 1 and seat 2 gives 0.
            var dir = (Dir)((ind - myIndex + count) % count);
            return dir;
        }

        public Players GetPlayerByIndex(int ind)
        {
            Dir dir = GetDir(ind);
            // The child name is "Player_" plus the Dir name, for example "Player_R" for Dir.R. The
            // lookup throws if no such child exists.
            Transform t1 = playerList.FindChild("Player_" + dir);
            Players p = t1.GetComponent<Players>();
            return p;
        }

        /// <summary>
        /// Sends destroyGame for roomId2 and resets the local card state without waiting for a
        /// reply.
        /// </summary>
        public void OnClickDissmissRoomButton()
        {
            Hashtable ht = new Hashtable();
            ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "destroyGame", ht));
            GlobalDataScript.playerOutCardsHashtableNum = 0;
            GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
            GlobalDataScript.getInstance().previoursCardsData.Clear();
            GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();

        }

        //退出房间
        public void OnClickExitRoomButton()
        {
            Hashtable ht = new Hashtable();
            ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            ht["uid"] = GlobalDataScript.loginResponseData.account.uuid;
            SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "reqPlayerExitRoom", ht));
            GlobalDataScript.playerOutCardsHashtableNum = 0;
            GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
            GlobalDataScript.getInstance().previoursCardsData.Clear();
            GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();
            // The scene changes right after the request is sent, without waiting for the server.
            SceneManager.LoadScene("MainScene");
            // Clears the static chat field on Players, which outlives this scene.
            Players.chat = null;
        }
        //点击设置按钮
        public void OnClickSettingButton()
        {
            GameObjectManagerScript.getInstance().LoadPerfabByName("SetMusicPanelBox", this.transform);
        }
        //解散房间
        public void OnClickEndGameButton()
        {
            // Only sends the request; the panel opens when the server pushes Ser_ReqDestroyRoom
            // back.
            Hashtable ht = new Hashtable();
            ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "reqDestroyRoom", ht));


        }
        public void EnterRoom(AbsResponse onRes)
        {
            // Shows the waiting panel and room number. Like JoinRoomSuccessCallBack, it stops when
            // the reply has no players map.
            waitPlayerPanel.gameObject.SetActive(true);
            roomID.text = "房号:" + GlobalDataScript.loginResponseData.roomId;
            if (!onRes.table.ContainsKey("players"))
            {
                return;
            }
            List<AvatarVO> avatars = new List<AvatarVO>();
            HashtableEx hts = new HashtableEx(onRes.table.GetMap("players"));
            totalRound = onRes.table.GetInt("totalRound");
            #region ht
            System.Collections.Hashtable ht = hts.GetMap("1");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            ht = hts.GetMap("2");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            ht = hts.GetMap("3");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));
            }
            ht = hts.GetMap("4");
            if (ht != null)
            {
                avatars.Add(new AvatarVO(new HashtableEx(ht)));

            }
            #endregion
        }
    }
}
