using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Recharge panel. Closing it destroys the whole GameObject.
/// </summary>
public class PanelRechargeScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	public void OnClickClosePanel() {
		Destroy (this.gameObject);
	}
}
