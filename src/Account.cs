/// <summary>
/// Serializable player profile record: identity strings, sex, room cards, uuid and prize count,
/// with no behavior.
/// </summary>
[System.Serializable]
public class Account {
    public string openid;
    public string nickname;
    public string headicon;
    public string unionid;
    public string province;
    public string city;
    public int sex;
    public int roomcard;
    public int uuid;
    public int prizecount;
    
}
