/*
 * Per-hand result panel. SetData adds one PaneldanjuResultItem row per call, and ContinueGame asks
 * the server for the next hand, resets per-hand state and destroys the panel.
 */
using System.Collections;
using Assets.Script.Net;
using Assets.Script.Net.response;
using UnityEngine;
using UnityEngine.UI;
using Assets.Script.Net.request;
using Assets.Script.GameScenes.Players;

public class PanelGameResultScript : MonoBehaviour 
{
    public GameObject itemParent;
    public GameObject thisTannsform;


    internal void SetData(HashtableEx hashtable)
    {
        GameObject obj = GameObjectManagerScript.getInstance().LoadPerfabByName("PaneldanjuResultItem", itemParent.transform);
        obj.GetComponent<PaneldanjuResultItem>().SetItemData(hashtable);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        Hashtable table = new Hashtable();
        // Uses roomId2, the room ID from the game-server join reply, together with the account
        // uid.
        table["roomId"] = GlobalDataScript.loginResponseData.roomId2;
        int uid= GlobalDataScript.loginResponseData.account.uuid;
        SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "continue",table,uid));
	    // Played-card counters, history, hand transforms and the bao-pai flags and count are reset
	    // so the next hand starts from zero.
	    GlobalDataScript.playerOutCardsHashtableNum = 0;
        GlobalDataScript.playerPrevioursOutCardsHashtableNum = 0;
        GlobalDataScript.getInstance().previoursCardsData.Clear();
        GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Clear();
        GlobalDataScript.getInstance().isTheNextPlayerBaoPai = false;
	    GlobalDataScript.getInstance().isHavePlayerBaoPai = false;
	    GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum = 0;
	   
        destory();
    }

    private void destory()
    {
        Destroy(this.gameObject);
    }
}
