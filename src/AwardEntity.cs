/// <summary>
/// 过关奖励：现金（分）或积分
/// </summary>
public class AwardEntity
{
    public int cashAmount;
    public int pointSum;
}
