using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel. Closing it destroys the whole GameObject.
/// </summary>
public class PanelShopScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	public void OnClickClosePanel() {
		Destroy (this.gameObject);
	}
}
