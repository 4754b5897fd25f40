/*
 * The factories put mod, act and the caller's data table under fixed keys in one Hashtable, and
 * the uid overload adds "uid" as well. ToString encodes the whole table with MiniJSON, and
 * SocketClients.Send sends that text.
 */
using System.Collections;

namespace Assets.Script.Net.request
{
    /// <summary>
    /// A request sent on a socket: {"mod":..,"act":..,"data":{..}}, with "uid" when it is given.
    /// </summary>
    public class AbsRequest
    {
        public Hashtable data = new Hashtable();

        public static AbsRequest GetAbsRequest(string mod, string act, Hashtable data)
        {
            AbsRequest request = new AbsRequest();
            request.data["mod"] = mod;
            request.data["act"] = act;
            // The caller's table is stored by reference, so changes made to it before ToString
            // still appear in the encoded output.
            request.data["data"] = data;
            return request;
        }

        public static AbsRequest GetAbsRequest(string mod, string act, Hashtable data, int uid)
        {
            AbsRequest request = GetAbsRequest(mod, act, data);
            request.data["uid"] = uid;
            return request;
        }

        public override string ToString()
        {
            return MiniJSON.jsonEncode(data);
        }
    }
}
