using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog with a title, a message and yes / no buttons; each button runs its callback and
/// closes the dialog.
/// </summary>
public class DialogPanelScript : MonoBehaviour
{
	public delegate void ButtonOnClick();

	public Text title;
	public Text message;
	public GameObject noButton;
	private ButtonOnClick yesCallBack;
	private ButtonOnClick noCallBack;

	public void setContent(string titlestr, string msgstr, bool isShowNo, ButtonOnClick yes, ButtonOnClick no)
	{
		title.text = titlestr;
		message.text = msgstr;
		noButton.SetActive(isShowNo);
		yesCallBack = yes;
		noCallBack = no;
	}

	public void OnClickYes()
	{
		if (yesCallBack != null)
		{
			yesCallBack();
		}
		Destroy(this.gameObject);
	}

	public void OnClickNo()
	{
		if (noCallBack != null)
		{
			noCallBack();
		}
		Destroy(this.gameObject);
	}
}
