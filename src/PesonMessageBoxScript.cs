/*
 * Shows the local player's profile. Start sends getPlayerInfo for the room over the login socket,
 * connecting first when it is not connected. SetPersonMessage, subscribed to PLAYERINFO, fills in
 * the name, ID, game counts and win rate. It then starts LoadImg for the head picture when a URL
 * is given.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Script.Net.response;
using Assets.Script.Net;
using Assets.Script.Net.request;
using System;

using System.IO;
using System.Net.Sockets;

public class PesonMessageBoxScript : MonoBehaviour {
	public Image headIconImage;
	public Text nameText;
	public Text idText;
	public Text allPlayAccountText;
	public Text victoryAccount;
	public Text shenglvText;

	Texture2D texture2D;

	string headUrl = null;

    // Use this for initialization

    void Start () {
		if (!SocketClients.loginIns.IsConnected) {
			// Registered before Connect so that the request and the subscription wait for the
			// one-time open event.
			SocketClients.loginIns.OnOne ("open", chonglian => {
				Hashtable dataHash = new Hashtable ();
				dataHash [ "roomId" ] = GlobalDataScript.loginResponseData.roomId;
				SocketClients.loginIns.Send (AbsRequest.GetAbsRequest ("user", "getPlayerInfo", dataHash));
				SocketClients.loginIns.On (AbsResponse.PLAYERINFO,SetPersonMessage);
			});
			SocketClients.loginIns.url = GlobalDataScript.loginResponseData.gameUrl;
			SocketClients.loginIns.Connect ();
			
		} else {
			Hashtable dataHash = new Hashtable ();
			dataHash [ "roomId" ] = GlobalDataScript.loginResponseData.roomId;
			SocketClients.loginIns.Send (AbsRequest.GetAbsRequest ("user", "getPlayerInfo", dataHash));
			SocketClients.loginIns.On (AbsResponse.PLAYERINFO, SetPersonMessage);
		}
    }

	void SetMessageBoxData() {
	}

	public void SetPersonMessage(AbsResponse res) {
		float totalGame = res.table.GetMapEx ("data").GetFloat ("totalGame");
		float winGame = res.table.GetMapEx ("data").GetFloat ("winGame");
		// The name comes from local login data. The ID and head picture come from the response's
		// top level, and the counts come from its data map.
		nameText.text = "名字:"+  GlobalDataScript.loginResponseData.account.nickname;
		if (totalGame > 0) {
			allPlayAccountText.text = "总局数:" + totalGame;
		} else {
			allPlayAccountText.text = "总局数:0";
		}
		victoryAccount.text = "胜局:" + winGame;
		idText.text = "ID:" + res.table.GetString ("uid");
		if (totalGame > 0) {
			// Float division times 100, with no rounding: 3 wins of 4 shows 75%, and 1 of 3 shows
			// 33.33333%. With zero games the division is skipped.
			shenglvText.text = "胜率:" + (winGame / totalGame) * 100 + "%";
		} else {
			shenglvText.text = "胜率:0";
		}
		headUrl = res.table.GetString ("headpic");
		if (headUrl != null && headUrl != string.Empty) {
			StartCoroutine (LoadImg ());
		}
				
	}

	IEnumerator LoadImg() {
		if (headUrl != null && headUrl != string.Empty) {
			WWW www = new WWW (headUrl);
			yield return www;
			// Exceptions while building the sprite are only logged, and the head image keeps its
			// previous sprite.
			try{
				texture2D = www.texture;
				byte[] bytes = texture2D.EncodeToPNG();
				Sprite tempSp= Sprite.Create(texture2D, new Rect(0,0,texture2D.width,texture2D.height), new Vector2(0,0));
				headIconImage.sprite = tempSp;
			}catch(System.Exception e){
				Debug.Log("LoadImg"+e.Message);
			}
		}
	}

	public void OnClickClosePanelButton() {
		Destroy (this.gameObject);
	}
}
