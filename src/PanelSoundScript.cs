/*
 * Sends in-game chat as a sendTipMsg request on the game socket. It sends either a preset message
 * by index, with a local voice clip, or typed text cut to 36 characters.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using Assets.Script.GameScenes.Players;
using UnityEngine.UI;
public class PanelSoundScript : MonoBehaviour {

	public Text inputText;
	// Use this for initialization
	void Start () {
	}

	public void btnClick(int index){
		
		Hashtable dataHash=new Hashtable(){
			{"msgId",index},
			{"roomId",GlobalDataScript.loginResponseData.roomId2}
		};
		int sex = GlobalDataScript.loginResponseData.account.sex;
		SoundCtrl.getInstance().playMessageBoxSound(sex , index);
		SocketClients.Ins.Send (AbsRequest.GetAbsRequest ("api", "sendTipMsg", dataHash));
		// Hides this panel rather than destroying it, so it can be shown again. The typed-text
		// path below destroys its panel instead.
		hidePanel();
	}

	public void hidePanel(){
		this.gameObject.SetActive (false);
	}
	public void OnClickSnedBtn() {
		string str = string.Empty;
		if (inputText.text.Length > 36) {
			str = inputText.text.Substring (0, 36);
			
		} else {
			str = inputText.text;
		}
		// Typed text is sent with msgId -2 in place of a preset index.
		Hashtable dataHash = new Hashtable () {
			{ "roomId" , GlobalDataScript.loginResponseData.roomId2 },
			{ "msg" , str },
			{ "msgId" , -2 }
		};
		int sex = GlobalDataScript.loginResponseData.account.sex;
		Players.chat(str);
		SocketClients.Ins.Send (AbsRequest.GetAbsRequest ("api", "sendTipMsg", dataHash));
		CloseButton ();
	}

	public void CloseButton(){
		Destroy (this.gameObject);
	}
}
