using System.Collections.Generic;

/// <summary>
/// 提现信息：提现选项、余额和签到情况
/// </summary>
public class QueryWithDrawEntity
{
    /// <summary>
    /// 从未提现过的新用户
    /// </summary>
    public bool isNewUser;
    /// <summary>
    /// 需要连续签到的快速提现
    /// </summary>
    public List<WithDrawEntity> quickWithdrawData;
    public List<WithDrawEntity> normalWithdrawData;
    public int cashBalance;
    public bool isSignDay;
    public int serialDay;
}
