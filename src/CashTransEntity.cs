/// <summary>
/// One cash transaction record from the server; amounts are whole-number integers.
/// </summary>
public  class CashTransEntity
{
    /// <summary>
    /// 主键
    /// </summary>
    public string id;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 积分提现金额 排序时使用
    /// </summary>
    public int sum;
    /// <summary>
    /// 收入来源说明
    /// </summary>
    public string source;
    /// <summary>
    /// 支出交易子编码
    /// </summary>
    public string taskCode;
    /// <summary>
    /// 支出来源说明
    /// </summary>
    public string taskDesc;
    /// <summary>
    /// 交易后现金余额
    /// </summary>
    public int balanceNow;
    /// <summary>
    /// 提现类型 JB：金币， XJ：现金
    /// </summary>
    public string withdrawType;
    /// <summary>
    /// 交易流水
    /// </summary>
    public string transSerialNum;
    /// <summary>
    /// 创建时间
    /// </summary>
    public string createTime;
    /// <summary>
    /// 更新时间
    /// </summary>
    public string updateTime;
}
