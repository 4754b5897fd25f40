/// <summary>
/// What the login gives: the account, the login socket's address and the room joined (roomId on
/// the login server, roomId2 on the room server).
/// </summary>
public class LoginResponseData
{
	public Account account;
	public string gameUrl;
	public int roomId;
	public int roomId2;
}
