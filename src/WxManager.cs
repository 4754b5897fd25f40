using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the "net" object: WeChat sign-in and sharing, and the vibration.
/// </summary>
public class WxManager : MonoBehaviour
{
	public static WxManager inst;

	/// <summary>
	/// Gets the user-info JSON that the sign-in answers.
	/// </summary>
	public Action<string> LoginCallBack;

	void Awake()
	{
		inst = this;
	}

	public void LoginWx(string activity, string appId, string appSecret)
	{
		string userInfo = WeChatApi.Login(appId, appSecret);
		if (LoginCallBack != null)
		{
			LoginCallBack(userInfo);
		}
	}

	public void Shock()
	{
		Handheld.Vibrate();
	}

	/// <summary>
	/// Shares the camera's picture of the screen.
	/// </summary>
	public void CaptureCamera(Camera camera)
	{
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height);
		Hashtable share = new Hashtable();
		share["scene"] = "session";
		WeChatApi.Share(share, screenShot.EncodeToPNG());
	}

	public void inviteFriend(bool isTimeline, string title, string url, string description, Texture2D thumb)
	{
		Hashtable share = new Hashtable();
		share["scene"] = isTimeline ? "timeline" : "session";
		share["title"] = title;
		share["url"] = url;
		share["description"] = description;
		WeChatApi.Share(share, thumb == null ? null : thumb.EncodeToPNG());
	}
}
