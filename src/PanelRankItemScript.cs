/*
 * Fills one row of a match-record list from a server hashtable. SetData stores the table and
 * passes it to HashtableDataAnalysis, which writes the room ID, date and clock time and then walks
 * the players table. The entry whose name equals the local WeChat name sets the row's own score
 * and chooses the win or loss styling. Every other player adds a name and a score to
 * nameAndScoreList, which SetNameAndScoreText then copies in order into otherPlayerTextDatalist.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class PanelRankItemScript : MonoBehaviour {
	public Image resultImage;
	public Image itemBackground;
	/// <summary>
	/// Row backgrounds indexed by outcome: element 0 is used for a score of zero or more, and
	/// element 1 for a negative score.
	/// </summary>
	public Sprite[] beijing;


	public Text roomID;
	public Text myScore;
	public Text[] otherPlayerTextDatalist;
	public Text timeData;
	public Text playTimeHour;

	Hashtable data;

	/// <summary>
	/// Holds a name followed by a score for each player other than the local one. It is not cleared
	/// here, so a second SetData call appends after the earlier entries.
	/// </summary>
	List<string> nameAndScoreList = new List<string> ();

	// Use this for initialization
	void Start () {
	
	}
	public void SetData(Hashtable _data,int num) {
		data = _data;
		HashtableDataAnalysis (data);
	}

	public void HashtableDataAnalysis(Hashtable table) {
		int iScore = 0;
		foreach(DictionaryEntry pair in table)  {
			if(pair.Key.ToString()=="roomId") {
				roomID.text = "房间ID: "+ (pair.Value.ToString());
			}
			if(pair.Key.ToString()=="time") {
				DateTime dt = GetTime (pair.Value.ToString());
				// The first ten characters of this format are the date. Characters from index 11
				// onward are the 24-hour clock time.
				timeData.text = dt.ToString("yyyy/MM/dd HH:mm:ss").Substring(0,10);
				string time = dt.ToString("yyyy/MM/dd HH:mm:ss").Substring(11);
				playTimeHour.text = time;
			}
			else if(pair.Key.ToString()=="players") {
				Hashtable tableChild = (Hashtable)(pair.Value);
				foreach(DictionaryEntry child in tableChild)  {
					HashtableEx childTable = new HashtableEx( (Hashtable)(child.Value));
					int iIntegral = childTable.GetInt("integral");
					string childName = childTable.GetString("name");

					if (childName == GlobalDataScript.getInstance ().weChatName) {
						// A positive score gets an explicit plus sign, while zero and negatives
						// print as they are: 15 shows as "+15" and -8 as "-8".
						if (iIntegral > 0) {
							myScore.text = "积分: +" + iIntegral.ToString ();
							iScore = iIntegral;
						} else {
							myScore.text = "积分: " + iIntegral.ToString ();
							iScore = iIntegral;
						}
						// Zero counts as a win here, even though it showed no plus sign above.
						if(iScore >= 0) {
							roomID.GetComponent<Outline>().effectColor = new Color(0.79607844f,  0.16862746f,  0f,  1f);
							myScore.GetComponent<Outline>().effectColor = new Color(0.79607844f,  0.16862746f,  0f,  1f);
							timeData.GetComponent<Outline> ().effectColor = new Color (0.79607844f,  0.16862746f,  0f,  1f);
							playTimeHour.GetComponent<Outline> ().effectColor = new Color (0.79607844f,  0.16862746f,  0f,  1f);
							foreach(var text in otherPlayerTextDatalist) {
								text.GetComponent<Outline>().effectColor = new Color(0.79607844f,  0.16862746f,  0f,  1f);
							}
							LoadSprite (resultImage,"胜利");
							resultImage.SetNativeSize ();
							itemBackground.sprite = beijing[0];
						} else {
							roomID.GetComponent<Outline>().effectColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
							myScore.GetComponent<Outline>().effectColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
							timeData.GetComponent<Outline>().effectColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
							playTimeHour.GetComponent<Outline>().effectColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
							foreach(var text in otherPlayerTextDatalist) {
								text.GetComponent<Outline>().effectColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
							}
							LoadSprite (resultImage,"失败");
							resultImage.SetNativeSize ();
							itemBackground.sprite = beijing[1];
						}
					} else {
						string strJiFen = string.Empty;
						Hashtable tableChildren = (Hashtable)(child.Value);
						HashtableEx childTableChildren = new HashtableEx(tableChildren);
						int iIntegralChildren = childTableChildren.GetInt("integral");
						string childNameChildren = childTableChildren.GetString("name");
						// Each other player adds two entries, so otherPlayerTextDatalist needs two
						// Text slots per opponent. With three opponents, slots 0 to 5 receive
						// name, score, name, score, name, score.
						nameAndScoreList.Add(unicodeToChinese(childNameChildren));
						int iOtherScore = 0;
						if(iIntegralChildren > 1000) {
							iOtherScore = iIntegralChildren - 1000;
							strJiFen = "+" + iIntegralChildren;
						} else if(iIntegralChildren < 1000){
							iOtherScore = 1000 - iIntegralChildren;
							strJiFen = "-" + iIntegralChildren;
						} else {
							strJiFen = "0";
						}
						nameAndScoreList.Add(iIntegralChildren.ToString());
					}
				}
			} 
		}
		SetNameAndScoreText ();
	}

	private void LoadSprite(Image sp,string imageName){
		sp.sprite = Resources.Load<Sprite>("UI/"+imageName);
	}

	//将Unicode转义序列转换成字符
	public  string unicodeToChinese(string str)
	{
		string outStr = string.Empty;

		// Matches a forward slash, a u in either case and exactly four hex digits, and replaces
		// each match with the character of that code. For example, "/u0041" becomes "A"; text with
		// no match comes back unchanged.
		Regex re = new Regex("(?i)/u([0-9a-f]{4})");
		outStr = re.Replace(str, (m1) =>
			{
				return ((char)Convert.ToInt32(m1.Groups[1].Value, 16)).ToString();
			});
		return outStr;
	}


	private DateTime GetTime(string timeStamp)
	{
		// Starts from the Unix epoch converted to local time, so the returned value is already in
		// local time.
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0));
		// Appending seven zeros turns whole seconds into 100 ns ticks: "90" becomes 900000000
		// ticks, which is 90 seconds. long.Parse throws on a non-numeric string.
		long lTime = long.Parse(timeStamp + "0000000");
		TimeSpan toNow = new TimeSpan(lTime);
		return dtStart.Add(toNow);
	}

	public void SetNameAndScoreText() {
		for(int i = 0; i < nameAndScoreList.Count; i++) {
			// Assumes otherPlayerTextDatalist has at least as many entries as the list. Any
			// surplus Text slots keep their existing text.
			otherPlayerTextDatalist[i].text = nameAndScoreList[i];
		}
	}
}
