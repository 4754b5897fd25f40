/*
 * Reads uid and game_server from the nested data map the base class fills; roomId is a plain field
 * this class never sets.
 */
namespace Assets.Script.Net.response
{
    public class LoginResponse : AbsResponse
    {
        public LoginResponse(string json) : base(json)
        {
        }
        public int uid
        {
            get { return table.GetInt("uid"); }
        }
        public string game_server
        {
            get { return table.GetString("game_server"); }
        }

        public int roomId;






    }



}
