/*
 * Shows the progress of a vote to dissolve the room. The first SetText call names the requester,
 * and later calls list up to two replies. The agree and refuse buttons send the local player's
 * answer on the room socket and switch the panel to waiting.
 */
using System.Collections;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using Assets.Script.utilTool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelDissmissRoomScript: MonoBehaviour {
    public Text shenqingPlayerText;          //申请的玩家名字
    public Text otherPlayerText;               //其他玩家的名字
    public Text otherPlayerText1;               //其他玩家的名字W
    public Text tipsText;                    //提示面板
    public GameObject buttonObj;            //同意按钮or拒绝按钮
    public GameObject  waitText;                //等待处理的
    // Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// 设置room
	/// </summary>
	/// <param name="name">名字</param>
	/// <param name="isAgree">是否同意</param>
	/// <param name="isMySelf">是否是我自己操作的</param>
	public void SetText(string name,bool isAgree,bool isMySelf)
	{
		// A refusal starts a 5 countdown with the flag true. When the first call is itself a
		// refusal, the 300 countdown set below is applied right after it.
		if (!isAgree)
		{
			tipsText.GetComponent<CountDown>().SetTimeStartNum(5, true);
		}
	   string trueStr = isAgree ? " 同意解散" : " 拒绝解散"; 
	   // An empty requester line marks the first call. That call starts the 300 countdown, fills
	   // the requester line and returns without listing a reply.
	   if (shenqingPlayerText.text==string.Empty)
	   {
		   tipsText.GetComponent<CountDown>().SetTimeStartNum(300,false);
		   if (isMySelf)
		   {
			   shenqingPlayerText.text = "您申请解散房间!";   
		   }
		   else
		   {
			   shenqingPlayerText.text = "玩家【"+name+"】申请解散房间,请问是否同意？";   
		   }
		   return;
	   }
	   string temName = string.Empty;
	   if (isMySelf)
	   {
		   temName = "【" + name + "】" + trueStr; 

	   }
	   else
	   {
		   temName="【"+name+"】"+trueStr;
	   }
	   // Replies fill otherPlayerText first, then otherPlayerText1. From the third reply on,
	   // nothing more is shown.
	   if (otherPlayerText.text==string.Empty)
	   {
		   otherPlayerText.text = temName;
		   return ;
	   }
	   if (otherPlayerText1.text==string.Empty)
	   {
		   otherPlayerText1.text = temName;
		   return ;
	   }

	   
	}
	/// <summary>
	/// 改变按钮显示
	/// </summary>
	public void SetButtonActive()
	{
		// Switches to the waiting state without sending any reply.
		buttonObj.SetActive(false);
		waitText.SetActive(true);
	}
	/// <summary>
	/// 点击同意的按钮
	/// </summary>
	public  void OnClickAgreeButton()
	{
		Hashtable ht = new Hashtable();
		// The answer is sent for roomId2 with ok set to true. The refusal below sends ok false,
		// and both then hide the buttons.
		ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;
		ht["ok"] = true;
		SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api","respDestroyRoom",ht));
		buttonObj.SetActive(false);
		waitText.SetActive(true);
	}
	
	/// <summary>
	/// 点击拒绝的按钮
	/// </summary>
	public  void OnClickRefuseButton()
	{
		Hashtable ht = new Hashtable();
		ht["roomId"] = GlobalDataScript.loginResponseData.roomId2;
		ht["ok"] = false;
		SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api","respDestroyRoom",ht));
		buttonObj.SetActive(false);
		waitText.SetActive(true);
	}
	
}
