/*
 * Fills one player's row of a round result from a server HashtableEx: name, head picture, bomb,
 * fangshui, guan and score texts, the remaining cards, and win or loss styling. SetItemData reads
 * the nested cards and userInfo tables and starts LoadImg when a head picture URL is present. It
 * then converts the card list through DataDealScript.CardsDataDeal and passes the result to
 * LoadCards. An empty converted list marks the row as a win.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Script.Net;
using Assets.Script.Net.response;
using Assets.Script.Net.request;
using System.Collections.Generic;

public class PaneldanjuResultItem : MonoBehaviour {
	public Text name;
	public Text score;
	public Text boom;
	public Text guan;
	public Text fangshui;

	public Transform cardsParent;

	public Image resultImage;
	public Image resultBackgrond;


	//头像
	public Image headIcon;
	private string headIconUrl = null;

	public Text yuPai;
	Texture2D texture2D;
	/// <summary>
	/// Counts failed downloads for this component. It is never reset, so calling SetItemData again
	/// on the same row shares the same three-attempt limit.
	/// </summary>
	int loadImgTimes;                    //头像下载次数

	public void SetItemData(HashtableEx hashtable){
		// Cleared first so that a row without headpic does not reuse the previous URL.
		headIconUrl = null;
		HashtableEx tableChildOne = new HashtableEx ((Hashtable)(hashtable ["cards"]));
		HashtableEx tableChildTwo = new HashtableEx ((Hashtable)hashtable ["userInfo"]);
		if (tableChildTwo.GetString ("name") != null && tableChildTwo.GetString ("name") != string.Empty) {
			name.text = (tableChildTwo["name"]).ToString ();
		}
		if (tableChildTwo.GetString ("headpic") != null && tableChildTwo.GetString ("headpic") != string.Empty) {
			headIconUrl = (tableChildTwo ["headpic"]).ToString ();
		}
		// Positive values get a leading plus, while zero and negatives print as stored: 5 becomes
		// "+5" and -3 stays "-3".
		if (hashtable.GetInt ("bombIntegarl") > 0) {
			boom.text = "炸弹:+" + (hashtable ["bombIntegarl"]).ToString ();
		} else {
			boom.text = "炸弹:" + (hashtable ["bombIntegarl"]).ToString ();
		}
		if (hashtable.GetInt ("dischargeWaterNum") > 0) {
			fangshui.text = "放水:+" + (hashtable ["dischargeWaterNum"]).ToString ();
		} else {
			fangshui.text = "放水:" + (hashtable ["dischargeWaterNum"]).ToString ();
		}
		bool isOffTwo = hashtable.GetBoolean("isOffTwo");
		if (isOffTwo) {
			guan.text = "关二:-10";
		} else {
			guan.text = "关二:0";
		}

		List<GlobalDataScript.ServerCardsDataStruct> tempServerCardsDataStructs = new List<GlobalDataScript.ServerCardsDataStruct> ();
		ArrayList cardsList = (ArrayList)(((Hashtable)(hashtable ["cards"]))[("cards")]);
		if (headIconUrl != null) {
			// The coroutine runs only up to the download's yield now. It sets the sprite in a
			// later frame, after the rest of this method has finished.
			StartCoroutine(LoadImg ());
		}

		tempServerCardsDataStructs = DataDealScript.CardsDataDeal (cardsList);

		if (hashtable.GetInt ("tempintegarl") > 0) {
			score.text = "积分:+" + (hashtable ["tempintegarl"]).ToString ();
		} else {
			score.text = "积分:" + (hashtable ["tempintegarl"]).ToString ();
		}

		int n = tableChildOne.GetInt("num");

		// No cards left means a win, with num shown as the winning count. One card left shows a
		// loss of 0, and two or more show num.
		if (tempServerCardsDataStructs.Count == 0) {
			LoadSprite (resultBackgrond,"victoryBg");
			LoadSprite (resultImage,"victoryIm");

			yuPai.text = "赢牌:" + tableChildOne.GetInt("num").ToString ();
			score.color = new Color(0.5254902f, 0.13725491f, 0.03137255f, 1f);
			yuPai.color = new Color(0.5254902f, 0.13725491f, 0.03137255f, 1f);
			boom.color = new Color(0.5254902f, 0.13725491f, 0.03137255f, 1f);
			guan.color = new Color(0.5254902f, 0.13725491f, 0.03137255f, 1f);
			fangshui.color = new Color(0.5254902f, 0.13725491f, 0.03137255f, 1f);

		} else {
			LoadSprite (resultBackgrond,"defailedBg");
			LoadSprite (resultImage,"defailedIm");
			if (tempServerCardsDataStructs.Count == 1) {
				yuPai.text = "输牌:0";
			} else {
				yuPai.text = "输牌:" + tableChildOne.GetInt("num").ToString ();
			}
			score.color = new Color(0.27450982f, 0.16078432f, 0.105882354f,1);
			yuPai.color = new Color(0.27450982f, 0.16078432f, 0.105882354f ,1);
			boom.color = new Color(0.27450982f, 0.16078432f, 0.105882354f ,1);
			guan.color = new Color(0.27450982f, 0.16078432f, 0.105882354f ,1);
			fangshui.color = new Color(0.27450982f, 0.16078432f, 0.105882354f ,1);
		}
		LoadCards (tempServerCardsDataStructs);
	}

	IEnumerator LoadImg(){
		// The caller only starts this when headIconUrl is non-null. A missing headIcon skips the
		// download.
		if (headIcon != null && headIconUrl != string.Empty) {
			WWW www = new WWW (headIconUrl);
			yield return www;
			try{
				texture2D = www.texture;
				// On a download error another attempt is started, three in all, and the error texture
				// is not shown.
				if (www.error != null){
					if (++loadImgTimes < 3){
						StartCoroutine(LoadImg());
					}
					yield break;
				} 
				byte[] bytes = texture2D.EncodeToPNG();
				// Uses the full texture, and the pivot (0,0) puts the sprite's origin at its
				// bottom-left corner.
				Sprite tempSp= Sprite.Create(texture2D, new Rect(0,0,texture2D.width,texture2D.height), new Vector2(0,0));
				headIcon.sprite = tempSp;
			}catch(System.Exception e){
				Debug.Log("LoadImg"+e.Message);
			}
		}
	}


	public void LoadCards(List<GlobalDataScript.ServerCardsDataStruct>_cardsData) {
		for (int i = 0; i < _cardsData.Count; i++) {
			
			// The prefab is loaded and instantiated once per card. Cards are added in list order
			// under cardsParent, each scaled to 0.8.
			Transform cartTransform = Resources.Load<GameObject>(string.Format("Prefab/OutCardPrefab")).transform;

			cartTransform = Instantiate(cartTransform.gameObject).transform;

			Card tempScript = cartTransform.GetComponent<Card>();

			// Card data is applied only when the copy has a Card component, but the copy is
			// parented and scaled either way.
			if(tempScript)

			{

				tempScript.SetCardTextureAndPiont(_cardsData[i]);

			}
			cartTransform.SetParent(cardsParent); 
			cartTransform.localScale = new Vector3(0.8f,0.8f,1f);
		}
	}

	private void LoadSprite(Image sp,string imageName){
		sp.sprite = Resources.Load<Sprite>("UI/resultPic/"+imageName);
	}

}
