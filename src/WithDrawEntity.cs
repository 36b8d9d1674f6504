/// <summary>
/// 一个提现选项
/// </summary>
[System.Serializable]
public class WithDrawEntity
{
    /// <summary>
    /// 提现金额（分）
    /// </summary>
    public int cashAmount;
    /// <summary>
    /// 需要连续签到的天数
    /// </summary>
    public int days;
    public string taskCode;

    public WithDrawEntity()
    {
    }

    public WithDrawEntity(int cashAmount, int days, string taskCode)
    {
        this.cashAmount = cashAmount;
        this.days = days;
        this.taskCode = taskCode;
    }
}
