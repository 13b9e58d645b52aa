/// <summary>
/// Holds one rolled login reward: its category, its amount, and a code string such as "gold" or
/// "C2" set by LoginBonusCfgItem.
/// </summary>
public class LoginBonusInfo
{
    public LoginBonusCategory bonusCategory;   //类型
    public int num;      //数量
    public string hash;   //Hash

    public LoginBonusInfo()
    {

    }

    public override string ToString()
    {
        return string.Format("[LoginBonusInfo: bonusCategory={0}, num={1}, hash={2}]", bonusCategory,num, hash);
    }
}
