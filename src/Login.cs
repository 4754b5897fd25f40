/*
 * Handles sign-in and the move to the lobby. A WeChat login (LoginWx) or a test login with a typed
 * openid ends in an HTTP login request to the address in ip. LoginCallBack1 stores the returned
 * uid and game server URL together with the profile, and LogGameServer opens the login socket to
 * that URL and sends a user login. LoginCallBack2 saves the card count, notice and recharge
 * contacts, re-enters any room the server marks as still open, and then loads MainScene.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Assets.Script;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class Login : MonoBehaviour
{

	public Text input;
	public GameObject loadingObj;
	static Action<AbsResponse> di;
	/// <summary>
	/// Read once, when the class is first used. A stored "ip" preference replaces the built-in
	/// default.
	/// </summary>
	static string ip = PlayerPrefs.GetString("ip", "203.0.113.14:7009");
	
	void Start ()
	{
		
		YunVaManager.inst.init();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GlobalDataScript.getInstance().reinitData();
	}
	
	
	#region 微信登录

	public void SetWeChatAccount(Hashtable table)
	{
		// Only openid, nickname, headimgurl and sex are copied, each stored as a string; any other
		// key is ignored.
		foreach (DictionaryEntry de in table)  //HashtableAnalysis  ，string key
		{
			if (de.Key.ToString() == "openid")
			{
				GlobalDataScript.getInstance().weChatOpenID = de.Value.ToString();
			}

			if (de.Key.ToString() == "nickname")
			{
				GlobalDataScript.getInstance().weChatName = de.Value.ToString();
			}

			if (de.Key.ToString() == "headimgurl")
			{
				GlobalDataScript.getInstance().weChatHeadURL = de.Value.ToString();
			}
			if (de.Key.ToString() =="sex")
			{
				print("HashtableAnalysis sex"+de.Value.ToString());
				GlobalDataScript.getInstance().weChatSex = de.Value.ToString();
			}
		}
	}
	public void LoginServer(string userInfo)
	{
		Hashtable result = MiniJSON.jsonDecode(userInfo) as Hashtable;
		// A nickname key marks a full WeChat profile. Without it no profile is copied and the
		// request uses whatever openid is already stored.
		bool isWeChat = result.ContainsKey("nickname");
		if (isWeChat)
		{
			print("获取个人信息成功");
			SetWeChatAccount(result);
		}
		Assets.Script.Net.HttpClient.GetDataURL(
			string.Format("http://{0}/?act=login&openid={1}", ip, GlobalDataScript.getInstance()
				.weChatOpenID), LoginCallBack1);
	}
	
	public void TestLogin()
	{
		loadingObj.SetActive(true);
		// The typed text serves as both the openid and the display name.
		string openid = input.text;
		GlobalDataScript.getInstance().weChatHeadURL = "http://pic.58pic.com/58pic/16/66/03/11J58PICbk4_1024.jpg";
		GlobalDataScript.getInstance().weChatName = openid;
		Assets.Script.Net.HttpClient.GetDataURL(
			string.Format("http://{0}/?act=login&openid={1}", ip, openid), LoginCallBack1);
	}

	private static string WEIXIN_APP_ID = "YOUR_WEIXIN_APP_ID";
	private static string WEIXIN_APP_SECRET = "YOUR_WEIXIN_APP_SECRET";
	/// <summary>
	/// 微信登录授权
	/// </summary>
	public void LoginWx()
	{
		loadingObj.SetActive(true);
		// LoginServer is set as the callback that receives the user-info JSON string.
		WxManager.inst.LoginCallBack = LoginServer;
		WxManager.inst.LoginWx("com.fennonix.lmz.TestActivity", WEIXIN_APP_ID, WEIXIN_APP_SECRET);
	}
	public void LoginCallBack1(WWW response)
	{
		LoginResponse data = new LoginResponse(response.text);
		
		UnityEngine.Debug.Log(":response.text:::" + response.text);
		// A non-zero code hides the loading indicator and stops, leaving the player on the login
		// screen.
		if (data.code != 0)
		{
			loadingObj.SetActive(false);
			return;
		}
		string nickname = GlobalDataScript.getInstance().weChatName;
		string headicon = GlobalDataScript.getInstance().weChatHeadURL;
		string sex = GlobalDataScript.getInstance().weChatSex;
		GlobalDataScript.loginResponseData.account.uuid = data.uid;
		GlobalDataScript.loginResponseData.gameUrl = data.game_server;
		GlobalDataScript.loginResponseData.account.nickname = nickname;
		GlobalDataScript.loginResponseData.account.headicon = headicon;
		// sex is parsed only when a WeChat profile supplied it, and int.Parse throws on a
		// non-numeric value.
		if (sex != null)
		{
			GlobalDataScript.loginResponseData.account.sex = int.Parse(sex);
		}
		LogGameServer();
	}

	
	/// <summary>
	/// 连接server
	/// </summary>
	public static void LogGameServer()
	{
        // The open handler is registered before url is set and Connect is called, so the user
        // login goes out only once the socket is open.
        SocketClients.loginIns.OnOne("open", (chonglian) =>
        {
            Hashtable table = new Hashtable();
            table["name"] = GlobalDataScript.loginResponseData.account.nickname;
            table["headpic"] = GlobalDataScript.loginResponseData.account.headicon;
            table["sex"] = GlobalDataScript.loginResponseData.account.sex;
            SocketClients.loginIns.Send(AbsRequest.GetAbsRequest("user", "login", table));
            SocketClients.loginIns.On(AbsResponse.LOGINOK, LoginCallBack2);
        });
        SocketClients.loginIns.url = GlobalDataScript.loginResponseData.gameUrl;
		SocketClients.loginIns.Connect();
	}
	/// <summary>
	/// 第二次回调
	/// </summary>
	/// <param name="obj"></param>
	private static void LoginCallBack2(AbsResponse obj)
	{
		
		// status.card is the room card count and marks.room is an unfinished room. Any room ID
		// above 0 starts a rejoin before the lobby loads.
		GlobalDataScript.loginResponseData.account.roomcard = obj.table.GetMapEx("status").GetInt("card");
		//游戏服务器返回来的系统公告
		var noticetText = obj.table.GetString("notice");
		GlobalDataScript.noticeText = noticetText;
        var xinxi = obj.table.GetString("chargeContacts");
        GlobalDataScript.rechargeText = xinxi;
        int roomId = obj.table.GetMapEx("marks").GetInt("room");
        if (roomId > 0)
        {
            GlobalDataScript.loginResponseData.roomId = roomId;
		   EnterRoomScript.EnterRoom (roomId);
        }
		LoadingUiScene();
	}

	//切换到主界面
	public static void LoadingUiScene()
	{
		GameObject g = GameObject.Find("NotDestory");
		// Keeps the NotDestory object alive across the switch to MainScene.
		DontDestroyOnLoad(g);
		SceneManager.LoadScene("MainScene");
	}
	
	#endregion
}
