/*
 * Close button handler that destroys the message panel's own GameObject.
 */
using UnityEngine;
using Assets.Script.Net.request;
using Assets.Script.Net;

public class SystemMessageBoxScript : MonoBehaviour {

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void OnClickClosePanel()
    {
        Destroy(this.gameObject);
    }
}
