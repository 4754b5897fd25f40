using UnityEngine;
using UnityEngine.UI;

public class TicklingPanelScript : MonoBehaviour {

	public Text msgText;

	public void OnClickSendBtn()
	{

		// Builds a GET URL from the stored "feedback" host, the account uuid and the escaped
		// message text; a null message becomes an empty content segment.
		string myUrl = "http://"+PlayerPrefs.GetString("feedback", "feedback.example")+"/gymj/admin/index.php/Admin/Feedback/feedback/openid/"+GlobalDataScript.loginResponseData.account.uuid+"/content/"+ System.Uri.EscapeDataString(msgText.text ?? "");

		Assets.Script.Net.HttpClient.GetDataURL(myUrl,SendCall);

		// The panel closes right after the request starts, without waiting for SendCall.
		Destroy(this.gameObject);
	}

	public void OnClickCloseBtn()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Only logs the response body.
	/// </summary>
	void SendCall(WWW obj)
	{
		Debug.Log(obj.text);
	}
}
