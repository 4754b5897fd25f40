using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tip that shows its text and closes itself after the given seconds.
/// </summary>
public class TipPanelScript : MonoBehaviour
{
	public Text text;
	private float time;

	public void setText(string str, int time)
	{
		text.text = str;
		this.time = time;
	}

	public void startAction()
	{
		StartCoroutine(Close());
	}

	IEnumerator Close()
	{
		yield return new WaitForSeconds(time);
		DestoryThisPanel();
	}

	public void DestoryThisPanel()
	{
		Destroy(this.gameObject);
	}
}
