// Stand-in for the WeChat app: a plain sign-in stand-in that answers the user-info JSON of the
// account named by PlayerPrefs keys (wxOpenid, wxNickname, wxHeadimgurl, wxSex), and shares that
// are recorded under persistentDataPath/wechat (a picture as a PNG file) and logged.
using System.Collections;
using System.IO;
using UnityEngine;

public static class WeChatApi
{
	public static int shareCount;

	public static string Login(string appId, string appSecret)
	{
		Hashtable info = new Hashtable();
		info["openid"] = PlayerPrefs.GetString("wxOpenid", "wx-guest");
		info["nickname"] = PlayerPrefs.GetString("wxNickname", "WeChat guest");
		info["headimgurl"] = PlayerPrefs.GetString("wxHeadimgurl", "");
		info["sex"] = PlayerPrefs.GetString("wxSex", "1");
		return MiniJSON.jsonEncode(info);
	}

	/// <summary>Records one share: its fields as JSON, and the picture beside it when there is one.</summary>
	public static string Share(Hashtable fields, byte[] png)
	{
		string dir = Path.Combine(Application.persistentDataPath, "wechat");
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "share" + (++shareCount));
		if (png != null)
		{
			File.WriteAllBytes(file + ".png", png);
			fields["image"] = file + ".png";
		}
		File.WriteAllText(file + ".json", MiniJSON.jsonEncode(fields));
		Debug.Log("WeChat share: " + MiniJSON.jsonEncode(fields));
		return file;
	}
}
