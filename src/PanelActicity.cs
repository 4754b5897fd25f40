using UnityEngine;
using UnityEngine.UI;

public class PanelActicity : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void OnClickCloseButton()
	{
		Destroy(this.gameObject);
	}
}
