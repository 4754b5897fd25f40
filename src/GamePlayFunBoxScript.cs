/*
 * Closes this panel by destroying the GameObject that holds it.
 */
using UnityEngine;

public class GamePlayFunBoxScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void OnClickClosePanelButton() {
        GameObject.Destroy(this.gameObject);
    }
}
