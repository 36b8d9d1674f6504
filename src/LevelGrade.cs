/// <summary>
/// 一个等级(称号), 由 Resources/Word/LevelGrade 读入.
/// </summary>
public class LevelGrade
{
    public string Grade;            // 等级编号 "1","2"...
    public string Name;             // 称号
    public int LevelFrom;           // 起始关卡(含)
    public int LevelTo;             // 结束关卡(含)
    public string CashRewardHint;   // 提现提示
    public int Cash;                // 此等级可提现金额(分)

    public int GetGrade()
    {
        return int.Parse(Grade);
    }

    public int GetLevelFrom()
    {
        return LevelFrom;
    }

    public int GetLevelTo()
    {
        return LevelTo;
    }

    public string GetName()
    {
        return Name;
    }
}
