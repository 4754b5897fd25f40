/*
 * Fills one row of the final result table from one player's result entry. The row shows the name,
 * score, bomb and catch counts, remaining cards, a host mark, and a head image downloaded by the
 * LoadImg coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelAllResultItem : MonoBehaviour {

	public Text name;
	public Text score;
	public Text boom;
	public Text beboom;
	public Text zhuolaomazi;
	public Text bezhuolaomazi;
	public Text yuPai;
	public Image headIcon = null;                //头像
	private string headIconUrl = null;                         //头像url
	public Image fangzhuImage;
	private Texture2D texture2D;
	/// <summary>
	/// Counts failed head-image download attempts, which drives the retries in LoadImg.
	/// </summary>
	private int loadImgTimes;                    //头像下载次数
	// Use this for initialization
	void Start () {
		
	}

	public void SetItemData(HashtableEx hashtable)
	{
		
		// The host mark and URL are reset first, so a row filled again does not keep the previous
		// player's values.
		fangzhuImage.gameObject.SetActive(false);
		headIconUrl = null;
		HashtableEx userInfo = new HashtableEx((Hashtable) hashtable["userInfo"]);
		 // The name is set only when non-empty; otherwise the text keeps what it had.
		 if (userInfo.GetString("name") != null && userInfo.GetString("name") != string.Empty)
		 {
			name.text = userInfo["name"].ToString();
		 }
		 if (userInfo.GetString("headpic") != null && userInfo.GetString("headpic") != string.Empty)
		 {
			 headIconUrl = userInfo["headpic"].ToString();    
		 }
		 int jifen = hashtable.GetInt("integral");
		 score.text = hashtable["integral"].ToString();
		 // Counters are shown with an "x " prefix, e.g. a totalBomb of 2 gives "x 2".
		 boom.text = "x " + hashtable.GetInt("totalBomb");
		beboom.text = "x " + hashtable.GetInt("totalCoverBomb");
		 zhuolaomazi.text = "x " + hashtable.GetInt("totalCatchPock");
		 bezhuolaomazi.text = "x " + hashtable.GetInt("totalCoverCatchPock");
		 yuPai.text = "x " + hashtable.GetInt("totalSurplusCardNum");
		
		bool isFangzhu = hashtable.GetBoolean("isCreateRoom");
		if (isFangzhu)
		{
			fangzhuImage.gameObject.SetActive(true);
		}

		// The download starts only when a head URL was found.
		if (headIconUrl!=null) {
			StartCoroutine(LoadImg());	
		}
		
	}

	 IEnumerator LoadImg()
	{
		if (headIcon!=null&&headIconUrl!=string.Empty) {
			WWW www = new WWW (headIconUrl);
			yield return www;
			try {
				texture2D = www.texture;
				// A failed download is tried again, three times in all, and its error texture is
				// not shown.
				if (www.error!=null) {
					if (++loadImgTimes < 3) {
						StartCoroutine(LoadImg());
					}
					yield break;
				}
				byte[] bytes = texture2D.EncodeToPNG ();
				Sprite tempSp = Sprite.Create (texture2D, new Rect (0, 0, texture2D.width, texture2D.height), new Vector2 (0, 0));
				headIcon.sprite = tempSp;
			} catch (Exception e) {
				Debug.Log ("LoadImg" + e.Message);
			}
		}
	}
}
