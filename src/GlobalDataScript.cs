using System.Collections;
using System.Collections.Generic;
using Assets.Script.Net.response;
using UnityEngine;

/// <summary>
/// Data shared by every scene: the login, the room join replies and the state of the hand being
/// played.
/// </summary>
public class GlobalDataScript
{
	private static GlobalDataScript _instance;

	/// <summary>
	/// One card as the server sends it: the suit ("red", "black", "block", "plum") and the point.
	/// </summary>
	public struct ServerCardsDataStruct
	{
		public string type;
		public string cardPoint;
	}

	public static LoginResponseData loginResponseData;
	public static string noticeText;
	public static string rechargeText;
	public static AbsResponse OnEnterRoomRes;
	public static AbsResponse joinRoomData;

	public static int playerOutCardsHashtableNum;
	public static int playerPrevioursOutCardsHashtableNum;
	public static ArrayList playerOutCardsHashtable = new ArrayList();
	public static List<Transform> playerOutCardsList = new List<Transform>();

	public string weChatOpenID;
	public string weChatName;
	public string weChatHeadURL;
	public string weChatSex;

	public ArrayList previoursCardsData = new ArrayList();
	public List<Transform> playerCurrentHandCardsTransformList = new List<Transform>();
	public int previoursOutCardIndex = -1;
	public int myIndex = -1;
	public bool isfangzhu;
	public bool isFirstOutCard;
	public bool isHaveFour3Boom;
	public bool isHavePlayerBaoPai;
	public bool isTheNextPlayerBaoPai;
	public int isTheNextPlayerBaoPaiNum;
	public bool isNeedReConnect;
	public AbsResponse reConnectData;

	public static GlobalDataScript getInstance()
	{
		if (_instance == null)
		{
			_instance = new GlobalDataScript();
		}
		return _instance;
	}

	/// <summary>
	/// The canvas of the scene now loaded.
	/// </summary>
	public Transform canvsTransfrom
	{
		get { return GameObject.Find("Canvas").transform; }
	}

	/// <summary>
	/// Starts a new login: an empty account and no room.
	/// </summary>
	public void reinitData()
	{
		loginResponseData = new LoginResponseData();
		loginResponseData.account = new Account();
	}
}
