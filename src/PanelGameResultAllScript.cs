/*
 * Final result panel. SetData adds one PanelAllResultItem row per call, and ContinueGame sends a
 * continue request and closes the panel. CloseButton resets round state and returns to MainScene,
 * and ShareButton captures the main camera for WeChat sharing.
 */
using System.Collections;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Script.GameScenes.Players;

public class PanelGameResultAllScript : MonoBehaviour {

    public GameObject itemParent;
	
	/// <summary>
	/// Each call spawns a new row under itemParent; nothing here removes old rows.
	/// </summary>
	internal void SetData(HashtableEx hashtable)
	{
		GameObject obj = GameObjectManagerScript.getInstance().LoadPerfabByName("PanelAllResultItem", itemParent.transform);
		obj.GetComponent<PanelAllResultItem>().SetItemData(hashtable);
	}
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        Hashtable table = new Hashtable();
        table["roomId"] = GlobalDataScript.loginResponseData.roomId;
        int uid = GlobalDataScript.loginResponseData.account.uuid;
        // The request carries loginResponseData.roomId and the account uid.
        SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "continue",table,uid));


        Destroy(this.gameObject);
    }
    public void CloseButton()
    {
        // Card counters, played-card history, the hand list and reconnect state are cleared so the
        // next game starts from empty state.
        GlobalDataScript.playerOutCardsHashtableNum = 0;
        GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
        GlobalDataScript.getInstance().previoursCardsData.Clear();
        GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();
        GlobalDataScript.getInstance().isNeedReConnect = false;
        GlobalDataScript.getInstance().reConnectData = null;
        SceneManager.LoadScene("MainScene");
        Players.chat = null;
    }
    /// <summary>
    /// 微信好友分享
    /// </summary>
    public void ShareButton()
    {
        WxManager.inst.CaptureCamera(Camera.main);
    }
}
