/*
 * Holds the two Text references a result row uses, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelResultItemScript : MonoBehaviour {
	public Text boomScoreText;
	public Text beBoomScoreText;
}
