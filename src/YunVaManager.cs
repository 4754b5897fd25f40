/*
 * Wraps the YunvaIM SDK for voice chat: init and LoginYunVa set up the session. A recording then
 * flows StartRecord → StopRecord → StopRecordResponse → UploadVoiceFile, which hands the uploaded
 * URL and local path to SendYunVaUrlAndFileName. Received messages go through DownLoadfilePath to
 * DownLoadFileCallBack and can be played with PlayVoice. The SDK answers asynchronously, so
 * results arrive only through the callback fields.
 */
using System;
using UnityEngine;
using YunvaIM;

public class YunVaManager : MonoBehaviour
{



    /// <summary>
    /// Receives the uploaded file URL and the local path, each suffixed with "|" and the record
    /// length in whole seconds.
    /// </summary>
    public System.Action<string, string> SendYunVaUrlAndFileName;

    public System.Action<int> NoticeAudioStrength;




    /// <summary>
    /// Invoked when an upload fails; may be left null.
    /// </summary>
    public System.Action Error;




    public System.Action<string> DownLoadFileCallBack;

    /// <summary>
    /// Length of the last stopped recording in whole seconds, set by StopRecordResponse and
    /// appended to both strings sent after upload.
    /// </summary>
    public int CurrentRecordTime;

    private const uint YUNVA_APP_ID = 0u; // placeholder

    private string filePath = string.Empty, recordPath = string.Empty, recordUrlPath = string.Empty;


    private static YunVaManager _inst = new YunVaManager();



    public static YunVaManager inst
    {
        get
        {
            return _inst;
        }
    }

    public void init()
    {
        // Subscribes the volume notification to ImRecordVolume, which ignores it.
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, ImRecordVolume);

        int resp = YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.YunVa_Init(0, YUNVA_APP_ID, UnityEngine.Application.persistentDataPath, false);

        // A return code of 0 means the SDK initialised; any other value is only logged.
        if ( resp == 0)
        {
            YunvaIM.YunvaLogPrint.YvDebugLog("YunVainit", "初始化成功...");
        }
        else
        {
            YunvaIM.YunvaLogPrint.YvDebugLog("YunVainit", "初始化失败...");
        }
    }

    public void LoginYunVa(string nickname, string uid)
    {

        // Doubled braces are literal in string.Format, so the result is a JSON object such as
        // {"nickname":"A","uid":"7"}.
        string template = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}";


        string extension = string.Format(template, nickname, uid);



        string[] courseID = new string[2];

        courseID[0] = "0x001";

        courseID[1] = "0x002";

        YunvaIM.YunvaLogPrint.YvDebugLog("YunVainit", "LoginYunVa...");


        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.YunVaOnLogin(extension, "1", courseID, 0, (data) =>
        {
            if (data.result == 0)
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("YunVaOnLogin", string.Format("登录成功，昵称:{0},用户ID:{1}", data.nickName, data.userId));

                //设置录音格式
                YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordSetInfoReq(true);
            }
            else
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("YunVaOnLogin", "登录失败，错误消息：" + data.msg);
            }
        });
    }



    //发送语音
    public void StartRecord()
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("YunStartRecord", "正在录音中。。。。。。");
        // Each recording gets a new .amr file under persistentDataPath, named by the current file
        // time.
        filePath = string.Format("{0}/{1}.amr", UnityEngine.Application.persistentDataPath, System.DateTime.Now.ToFileTime().ToString());




        YunvaIM.YunvaLogPrint.YvDebugLog("YunStartRecord", "FilePath:" + filePath);

        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStartRequest(filePath, string.Empty);
    }


    //停止语音
    public void StopRecord()
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("YunStopRecord", "停止录音.........");

        // The upload is not started here; StopRecordResponse continues the flow when the SDK
        // reports the stopped file.
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStopRequest(StopRecordResponse);
    }

    //播放语音
    public void PlayVoice(string amrPath)
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("YunPlayVoice", "播放语音........."+"  "+amrPath);


        string callback = DateTime.Now.ToFileTime().ToString();

        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStartPlayRequest(amrPath, null, callback, (data2) =>
        {
            if (data2.result == 0)
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("YunPlayVoice", "播放成功");
            }
            else
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("YunPlayVoice", "播放失败");
            }
        });

    }


    //停止播放语音
    public void StopPlayVoice()
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("YunStopPlayVoice", "停止播放");

        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.RecordStopPlayRequest();
    }



    //上传语音
    void UploadVoiceFile()
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "准备上传："+recordPath);

        string recallback = DateTime.Now.ToFileTime().ToString();




        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.UploadFileRequest(recordPath, recallback, (data1) =>
        {
            if (data1.result == 0)
            {
                // The suffix is added after logging; e.g. a 3-second clip sends fileurl|3 and
                // path|3.
                recordUrlPath = data1.fileurl;

                YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "上传成功:" + recordUrlPath + "  recordPath:" + recordPath );

                recordUrlPath = recordUrlPath + '|' + CurrentRecordTime;
                recordPath=recordPath+'|'+CurrentRecordTime;

                SendYunVaUrlAndFileName(recordUrlPath,recordPath);
            }
            else
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "上传失败:" + data1.msg);
                if (Error != null)
                {
                    Error();
                }
            }

        });
    }



    //下载语音
    public void DownLoadfilePath(string url)
    {
        YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "下载语音:" + url);

        // Downloads go to a fresh .amr path named by file time, and the callback receives the name
        // the SDK reports.
        string _path = string.Format("{0}/{1}.amr", UnityEngine.Application.persistentDataPath, System.DateTime.Now.ToFileTime().ToString());

        string callback = System.DateTime.Now.ToFileTime().ToString();


        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.DownLoadFileRequest(url, _path, callback, (data4) =>
        {
            if (data4.result == 0)
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "下载成功:" + data4.filename);
                DownLoadFileCallBack(data4.filename);

            }
            else
            {
                YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "下载失败:" + data4.msg);
            }
        });

    }

    public void YunVaLogOut()
    {
        YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.YunVaLogOut();
    }



    void StopRecordResponse(YunvaIM.ImRecordStopResp data)
    {
        // An empty path from the SDK ends the flow: nothing is uploaded and no callback runs.
        if (!string.IsNullOrEmpty(data.strfilepath))
        {
            recordPath = data.strfilepath;

            // The cast binds before the division, so milliseconds are truncated; e.g. 3500 gives
            // 3.
            CurrentRecordTime = (int) data.time/1000;

            YunvaIM.YunvaLogPrint.YvDebugLog("Yun", "停止录音返回:" + recordPath);

            UploadVoiceFile();
        }
    }


    /// <summary>
    /// Receives the volume notifications registered in init; the body is empty, so
    /// NoticeAudioStrength is not raised here.
    /// </summary>
    public void ImRecordVolume(object data)
    { 
    }

}
