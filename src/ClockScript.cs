/*
 * Counts down from time once per second, with each NumCut coroutine starting the next, and shows
 * the value in text. When the count reaches 3 on a clock whose parent is named Player_D, it calls
 * Shock on the WxManager of the "net" object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClockScript : MonoBehaviour
{
    public float time;
    public Text text;
    private float _time;
    private float ss = 0;

    public IEnumerator NumCut()
    {

        yield return new WaitForSeconds(1f);
        _time -= 1;
        text.text = _time.ToString();
        if (_time > 0)
        {
            StartCoroutine(NumCut());
        }
        if (_time==3)
        {
            if (transform.parent.name == "Player_D")//对家震动
            {
                WxManager wx = GameObject.Find("net").GetComponent<WxManager>();
                wx.Shock();
            }

            StopCoroutine(NumCut());
        }

    }

    private void OnEnable()
    {
        // Restarts from time each time the object is enabled.
        _time = time;
        text.text = _time.ToString();
        StartCoroutine(NumCut());
        ss = 1;
    }
}
