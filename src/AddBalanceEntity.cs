/// <summary>
/// Server response to a balance change; the client reads both balances from it after a reward.
/// </summary>
public class AddBalanceEntity
{
    public string userId;
    public string taskCode;
    public string taskDesc;
    /// <summary>
    /// 用户账户中当前余额的现金收益
    /// </summary>
    public int cashBalance;
    /// <summary>
    /// 用户账户中当前余额的积分收益
    /// </summary>
    public int pointBalance;
}
