// Stand-in for the YunVa voice SDK. The microphone is a device: recording writes a small file.
// Uploads go to a store folder that every host on this machine shares (PlayerPrefs key
// "voiceStore", by default under the temp folder); each answer is worked out from its input.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace YunvaIM
{
    public delegate void Callback<T>(T arg);

    public enum ProtocolEnum
    {
        IM_RECORD_VOLUME_NOTIFY
    }

    public static class YunvaLogPrint
    {
        public static void YvDebugLog(string tag, string message)
        {
            Debug.Log(tag + ": " + message);
        }
    }

    public class ImResp
    {
        public int result;
        public string msg;
    }

    public class ImLoginResp : ImResp
    {
        public string nickName;
        public string userId;
    }

    public class ImRecordStopResp : ImResp
    {
        public string strfilepath;
        public uint time;
    }

    public class ImUploadFileResp : ImResp
    {
        public string fileurl;
    }

    public class ImDownLoadFileResp : ImResp
    {
        public string filename;
    }

    public class YunVaImSDK : MonoSingleton<YunVaImSDK>
    {
        string recordPath;
        DateTime recordStart;
        public string playing;

        static string Store
        {
            get { return PlayerPrefs.GetString("voiceStore", Path.Combine(Path.GetTempPath(), "yunva-store")); }
        }

        public int YunVa_Init(int context, uint appId, string path, bool isTest)
        {
            return string.IsNullOrEmpty(path) ? -1 : 0;
        }

        public void YunVaOnLogin(string extension, string serverId, string[] channelIds, int readStatus, Action<ImLoginResp> callback)
        {
            Hashtable ext = MiniJSON.jsonDecode(extension) as Hashtable;
            ImLoginResp resp = new ImLoginResp { result = ext == null ? 1 : 0, msg = ext == null ? "bad extension" : "" };
            if (ext != null)
            {
                resp.nickName = (string)ext["nickname"];
                resp.userId = (string)ext["uid"];
            }
            callback(resp);
        }

        public void RecordSetInfoReq(bool isGetVolume)
        {
        }

        public void RecordStartRequest(string filePath, string ext)
        {
            recordPath = filePath;
            recordStart = DateTime.Now;
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // Records no sound: the file gets only a text header line and its own path, whereas
            // the YunVa SDK captures the microphone into it.
            File.WriteAllText(filePath, "#!AMR\n" + filePath);
        }

        public void RecordStopRequest(Action<ImRecordStopResp> callback)
        {
            ImRecordStopResp resp = new ImRecordStopResp { strfilepath = recordPath ?? "" };
            resp.time = recordPath == null ? 0 : (uint)(DateTime.Now - recordStart).TotalMilliseconds;
            recordPath = null;
            callback(resp);
        }

        public void UploadFileRequest(string filePath, string tag, Action<ImUploadFileResp> callback)
        {
            ImUploadFileResp resp = new ImUploadFileResp();
            try
            {
                Directory.CreateDirectory(Store);
                string stored = Path.Combine(Store, Guid.NewGuid().ToString("N") + Path.GetExtension(filePath));
                File.Copy(filePath, stored);
                // The answer is a file URI into the local store folder, whereas the SDK uploads to
                // its own servers and answers with a web address.
                resp.fileurl = new Uri(stored).AbsoluteUri;
            }
            catch (Exception e)
            {
                resp.result = 1;
                resp.msg = e.Message;
            }
            callback(resp);
        }

        public void DownLoadFileRequest(string url, string filePath, string tag, Action<ImDownLoadFileResp> callback)
        {
            ImDownLoadFileResp resp = new ImDownLoadFileResp { filename = filePath };
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.Copy(new Uri(url).LocalPath, filePath, true);
            }
            catch (Exception e)
            {
                resp.result = 1;
                resp.msg = e.Message;
            }
            callback(resp);
        }

        public void RecordStartPlayRequest(string filePath, string url, string tag, Action<ImResp> callback)
        {
            // Plays no sound and ignores the url: it only checks that the local file exists and
            // sets playing, whereas the SDK plays the voice.
            bool there = File.Exists(filePath);
            playing = there ? filePath : null;
            callback(new ImResp { result = there ? 0 : 1, msg = there ? "" : "no such file" });
        }

        public void RecordStopPlayRequest()
        {
            playing = null;
        }

        public void YunVaLogOut()
        {
            playing = null;
            recordPath = null;
        }
    }
}
