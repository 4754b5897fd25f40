/// <summary>
/// A seated player, read from a playerInfo table: uid, name, headpic, sex, ip and integral.
/// </summary>
public class AvatarVO
{
	public Account account = new Account();
	public int scores;
	public string IP;

	public AvatarVO(HashtableEx playerInfo)
	{
		account.uuid = playerInfo.GetInt("uid");
		account.nickname = playerInfo.GetString("name");
		account.headicon = playerInfo.GetString("headpic");
		account.sex = playerInfo.GetInt("sex");
		IP = playerInfo.GetString("ip");
		scores = playerInfo.GetInt("integral");
	}
}
