/*
 * Wraps one server reply. The JSON text or an already decoded Hashtable is stored in data, and its
 * nested "data" object, when it is a map, goes in table. The code, mod and act properties read
 * top-level fields, and key joins mod and act so a reply can be compared with the name constants
 * below. An empty text or a load that throws leaves code at 9999.
 */
using System;
using System.Collections;
namespace Assets.Script.Net.response
{
    public class AbsResponse
    {

        /// <summary>
        /// Reply names in the form key produces, mod and act joined by an underscore. ENTERROOM and
        /// On_ROOM hold the same value, so either one matches the same reply.
        /// </summary>
        public static string LOGIN = "user_login";
        public static string LOGINOK = "api_login";
        public static string COMBAT = "api_sendRecordMsg";
        public static string PLAYERINFO = "api_sendPlayerInfoMsg";
        public static string ENTERROOM = "api_joinRoom";
        public static string CREATEROOM = "api_createGame";
        public static string ROOMCARDS = "api_roomCardStatus";
        public static string CREATE_ROOM = "mahjong_createGame";
        public static string ADD_ROOM = "mahjong_joinRoom";
        public static string On_ROOM = "api_joinRoom";
        public static string Start_Game = "api_setCards";
        public static string Set_New_Player = "api_setNewPlayer";
        public static string Set_RoomInfo = "api_setRoomInfo";
        public static string Set_NewCard = "api_setNewCard";
        public static string Set_PlayCardPlayer = "api_setPlayCardPlayer";
        public static string Show_Tips = "api_showTips";
        public static string Set_PlayedCard = "api_setPlayedCard";
        public static string Set_PlayerPengCard = "api_setPlayerPengCard";
        public static string Set_PlayerGangCard = "api_setPlayerGangCard";
        public static string Set_PlayerRespRoomReqForDestroy = "api_setPlayerRespRoomReqForDestroy";
        public static string Set_RemainCards = "api_setRemainCards";
        public static string Set_PlayerMark = "api_setPlayerMark";
        public static string Set_Settlement = "api_setSettlement";
        public static string Set_PlayerOffline = "api_setPlayerOffline";
        public static string Set_PlayerOnline = "api_setPlayerOnline";
        public static string Set_RoomDestroy = "api_setRoomDestroy";
        public static string Set_TipMsg = "api_setTipMsg";
        public static string Set_PlayerReconnectInfo = "api_setPlayerReconnectInfo";
        public static string Set_PlayerReady = "api_setPlayerReady";
        public static string Set_Pass = "api_pass";
        public static string Ser_ReqDestroyRoom = "api_setRoomReqForDestroy";
        public static string Ser_SetPlayerExitRoom = "api_setPlayerExitRoom";
        public static string Ser_ReqForDestroyInfo = "api_reqForDestroyInfo";
        public static string Ser_PlayerReadyOk = "api_playerReadyOk";


        /// <summary>
        /// The null is cast so the Hashtable constructor is chosen over the HashtableEx one, which
        /// a bare null would make ambiguous. Each field starts with its own empty table.
        /// </summary>
        public HashtableEx data = new HashtableEx((Hashtable)null);
        public HashtableEx table = new HashtableEx((Hashtable)null);
        private string _key = string.Empty;

        public int code
        {
            // A missing "code" reads as 0, since Convert.ToInt32 turns null into 0.
            get { return data.GetInt("code"); }
            set { data["code"] = value; }
        }
        public string mod
        {
            get { return data.GetString("mod"); }
        }
        public string act
        {
            get { return data.GetString("act"); }
        }

        public string key
        {
            // Without an explicit key, mod "api" and act "login" give "api_login", which equals
            // LOGINOK. When both fields are missing, Convert gives empty strings and the key is
            // "_".
            get { return (string.IsNullOrEmpty(_key) ? mod + "_" + act : _key); }
            set { _key = value; }
        }
        public AbsResponse()
        {

        }
        public AbsResponse(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                // The value is written into the empty table from the field initializer, so code
                // reads 9999 while mod and act read empty.
                code = 9999;
                return;
            }
            SetData((Hashtable)MiniJSON.jsonDecode(json));

        }
        public AbsResponse(Hashtable data)
        {
            SetData(data);
        }


        public void SetData(Hashtable data)
        {
            // Failures are logged, and the response reports code 9999 as an empty reply does.
            try
            {
                UnityEngine.Debug.Log("data:::::::::" + data["data"]);
                // The caller's Hashtable itself is kept, not copied, so later writes such as the
                // code setter change it too.
                this.data.SetData(data);
                // Only a nested map goes to table. A list or plain value under "data" leaves table
                // empty and can only be read through data.
                if (data["data"] != null && data.ContainsKey("data") && data["data"].GetType() == typeof(Hashtable))
                {
                    this.table.SetData(this.data.GetMap("data"));
                }


            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                code = 9999;
            }
        }
    }
}
