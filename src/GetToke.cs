/// <summary>
/// Plain holder of an access token, its expiry, a refresh token, an openid and a scope.
/// </summary>
public class GetToke
{
    public string access_token;
    public int expires;
    public string refresh_token;
    public string openid;
    public string scope;
}
