/*
 * Reads a six-digit room number from a keypad and joins that room in two stages. EnterRoom sends
 * joinRoom over the login socket, connecting first if needed. JoinRoomGameCallBack then points the
 * game socket at the server named in the reply and sends joinRoom there once it opens.
 * EnterRoomCall reports the outcome through the static OnRes callback, tells the login server
 * whether the player joined or left, and loads Playscene on success. OnRes is static, so a newer
 * EnterRoom call replaces a callback that is still waiting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Assets.Script.Net.request;
using Assets.Script.Net.response;

public class EnterRoomScript : MonoBehaviour
{
    public Button button_sure;
    public Button button_delete;
    private List<string> inputChars;//保存当前用户输入的字符
    public List<Text> inputTexts;//数字显示文本框
    public static EnterRoomScript _this;
    public List<GameObject> btnList;
    private static Action<bool> OnRes;
    void Start()
    {
        _this = this;
        inputChars = new List<string>();
        for (int i = 0; i < btnList.Count; i++)
        {
            GameObject gobj = btnList[i];
            // gobj is copied inside the loop body so each listener captures its own button, not
            // the shared loop index.
            btnList[i].GetComponent<Button>().onClick.AddListener(() => OnClickHandle(gobj));
        }
    }

    public void OnClickHandle(GameObject gobj)
    {
        // The digit comes from the label on the button's child named "Text".
        Transform tt = gobj.transform.FindChild("Text");
        this.clickNumber(tt.GetComponent<Text>().text);
    }

    private void clickNumber(string number)
    {
        // Input beyond six digits is ignored. The sixth digit submits at once.
        if (inputChars.Count >= 6)
            return;
        inputChars.Add(number);//保存输入数字进List集合
        int len = inputChars.Count;
        inputTexts[len - 1].text = number.ToString();
        if (inputChars.Count == 6)
        {
            
            string numstr = inputChars[0] + inputChars[1] + inputChars[2] + inputChars[3] + inputChars[4] + inputChars[5];
            // The six digits are parsed as one integer, so leading zeros are dropped: "012345"
            // becomes 12345.
            int roomnum = int.Parse(numstr);
            EnterRoom(roomnum);
        }
    }

    public void deleteNumber()
    {
        if (inputChars != null && inputChars.Count > 0)
        {
            inputChars.RemoveAt(inputChars.Count - 1);
            // After the removal, Count is the index of the slot just vacated.
            inputTexts[inputChars.Count].text = string.Empty;
        }
    }

    public void closeDialog()
    {
        Destroy(this);
        Destroy(this.gameObject);
    }

    public void OnClickClearButton() {
        for (int i = 0; i < inputChars.Count; i++)
        {
            inputTexts[i].text = string.Empty;
        }
        inputChars.Clear();
        print("sdf");
    }

    public static void EnterRoom(int roomId , Action<bool> res = null) {
        OnRes = res;
        // The room id is kept globally so the open handler reads it when the connection completes.
        GlobalDataScript.loginResponseData.roomId = roomId;
        if (!Assets.Script.Net.SocketClients.loginIns.IsConnected)
        {
            Assets.Script.Net.SocketClients.loginIns.OnOne("open", (AbsResponse chonglian) => {
                Hashtable t1 = new Hashtable();
                t1["roomId"] = GlobalDataScript.loginResponseData.roomId;
                Assets.Script.Net.SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "joinRoom", t1));
                Assets.Script.Net.SocketClients.loginIns.OnOne(AbsResponse.ENTERROOM, JoinRoomGameCallBack);

            });
            Assets.Script.Net.SocketClients.loginIns.Connect();
        }
        else {
            Hashtable t1 = new Hashtable();
            t1["roomId"] = GlobalDataScript.loginResponseData.roomId;
            Assets.Script.Net.SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "joinRoom", t1));
            Assets.Script.Net.SocketClients.loginIns.OnOne(AbsResponse.ENTERROOM, JoinRoomGameCallBack);
        }

    }


    private static void JoinRoomGameCallBack(AbsResponse obj)
    {
        if (obj.code != 0)
        {
            // Error code 52 shows the room-not-found tip. Any other nonzero code returns without a
            // message. The caller's callback learns of the failure and is cleared.
            if (obj.code == 52)
            {
                GameObjectManagerScript.getInstance().LoadTipPanel("房间不存在");

            }
            if (OnRes != null) {
                OnRes(false);
            }
            OnRes = null;
            return;
        }
        // Replacing "http" with "ws" turns an http or https server address into ws or wss for the
        // game socket.
        Assets.Script.Net.SocketClients.Ins.url = obj.table.GetString("laomaziServer").Replace("http", "ws");
        Assets.Script.Net.SocketClients.Ins.OnOne("open", (AbsResponse chonglian) => {
            GlobalDataScript.loginResponseData.roomId2 = obj.table.GetInt("roomId");
            Hashtable tabole = new Hashtable();
            tabole["roomId"] = obj.table.GetInt("roomId");
            tabole["headIcon"] = GlobalDataScript.getInstance().weChatHeadURL;
            Assets.Script.Net.SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "joinRoom", tabole));
            Assets.Script.Net.SocketClients.Ins.OnOne(AbsResponse.On_ROOM, EnterRoomCall);
            // Reconnect data sent for this room is stored through SetReConnectData.
            Assets.Script.Net.SocketClients.Ins.OnOne(AbsResponse.Set_PlayerReconnectInfo, SetReConnectData);
        });
        Assets.Script.Net.SocketClients.Ins.Connect();
    }

    /// <summary>
    /// Flags that a reconnect is needed and keeps the response for later use.
    /// </summary>
    private static void SetReConnectData(AbsResponse onRes) {
        GlobalDataScript.getInstance().isNeedReConnect = true;
        GlobalDataScript.getInstance().reConnectData = onRes;

    }

    /// <summary>
    /// 玩家加入房间
    /// </summary>
    /// <param name="onRes"></param>
    private static void EnterRoomCall(AbsResponse onRes) {
        // The callback gets true only for code 0, and it is cleared so it fires once.
        if (OnRes != null) {
            OnRes(onRes.code == 0);
        }
        OnRes = null;
        // Codes 52 and 100 both show the room-not-found tip, and 101 shows room full. Other
        // nonzero codes show nothing.
        if(onRes.code == 52)
        {
            GameObjectManagerScript.getInstance().LoadTipPanel("房间不存在");
        }
        else if (onRes.code == 101)
        {
            GameObjectManagerScript.getInstance().LoadTipPanel("房间已满");
        }
        else if (onRes.code == 100)
        {
            GameObjectManagerScript.getInstance().LoadTipPanel("房间不存在");
        }
        // On failure the login server is told the player left the room; on success it is told the
        // player joined.
        if (onRes.code != 0) {
            Hashtable tabole = new Hashtable();
            tabole["roomId"] = GlobalDataScript.loginResponseData.roomId;
            Assets.Script.Net.SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerExitRoom", tabole));
        }else
        {

            Hashtable tabole = new Hashtable();
            tabole["roomId"] = GlobalDataScript.loginResponseData.roomId;
            Assets.Script.Net.SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("laomazi", "playerJoinedRoom", tabole));
            // SceneManager.LoadScene finishes on a later frame, so OnEnterRoomRes is set before
            // the new scene starts.
            LoadingScene();
            GlobalDataScript.OnEnterRoomRes = onRes;
        }

    }


    static void LoadingScene()
    {
        SceneManager.LoadScene("Playscene");//开始区域的场景加载
    }
}
