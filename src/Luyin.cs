/*
 * Push-to-talk voice recording. Pressing the control mutes background music and starts a YunVa
 * recording, and releasing it restores the volume and stops recording. YunVaManager then reports
 * the upload URL and local path to SendYunVaUrlToServer, which plays the clip locally and sends
 * the URL to the room as a tip message.
 */
using System.Collections;
using Assets.Script.Net;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LuYin : MonoBehaviour,IPointerDownHandler,IPointerUpHandler  {
    AudioSource myMusicAudioClip;
    public GameObject yuyinAnimation;
    // Use this for initialization
    void Start () {
        myMusicAudioClip = GameObject.Find("MusicAudio").GetComponent<AudioSource>();
        YunVaManager.inst.SendYunVaUrlAndFileName = SendYunVaUrlToServer;
    }
    private void SendYunVaUrlToServer(string url, string _filePath)
    {
   
        // Only the part before the first '|' is the playable path, e.g. "a.amr|x" gives "a.amr". A
        // path without '|' is used whole.
        string[] vs = _filePath.Split('|');
        string filePath=string.Empty;
        filePath = vs[0];
  
        YunVaManager.inst.PlayVoice(filePath);
        Hashtable table = new Hashtable();
        table["roomId"] = GlobalDataScript.loginResponseData.roomId2;
        table["msg"] = url;
        table["msgId"] = -1;
        SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "sendTipMsg", table));
    }
    public void OnPointerUp(PointerEventData eventData)
    {
      
        float myMusicVolume = PlayerPrefs.GetFloat("musicVolume");
        myMusicAudioClip.volume = myMusicVolume;
        YunVaManager.inst.StopRecord();
        yuyinAnimation.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The current volume is written to the musicVolume preference before muting, so
        // OnPointerUp can restore it. The write also makes it the saved setting.
        PlayerPrefs.SetFloat("musicVolume", myMusicAudioClip.volume);
        myMusicAudioClip.volume =0;
        yuyinAnimation.SetActive(true);
        YunVaManager.inst.StartRecord();
    }
}
