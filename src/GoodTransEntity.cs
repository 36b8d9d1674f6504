/// <summary>
/// A redemption order with delivery details and shipping state.
/// </summary>
public class GoodTransEntity
{
    /// <summary>
    /// 主键(兑换ID)
    /// </summary>
    public string id;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 商品ID
    /// </summary>
    public string goodId;
    /// <summary>
    /// 商品名称
    /// </summary>
    public string goodName;
    /// <summary>
    /// 商品海报
    /// </summary>
    public string goodPicture;
    /// <summary>
    /// 商品描述
    /// </summary>
    public string goodDetail;
    /// <summary>
    /// 提货码
    /// </summary>
    public string orderId;
    /// <summary>
    /// 收货人
    /// </summary>
    public string name;
    /// <summary>
    /// 收货人电话
    /// </summary>
    public string phoneNum;
    /// <summary>
    /// 商品数量
    /// </summary>
    public int count;
    /// <summary>
    /// 消耗金额计算(商品名称 * 商品数量)合计
    /// </summary>
    public int amount;
    /// <summary>
    /// 快递地址
    /// </summary>
    public string address;
    /// <summary>
    /// 快递公司
    /// </summary>
    public string epressCompany;
    /// <summary>
    /// 快递单号
    /// </summary>
    public string expressNum;
    /// <summary>
    /// 发货状态 0未发货 1已发货 2收件完成
    /// </summary>
    public string shipStatus;
    /// <summary>
    /// 运费
    /// </summary>
    public int freight;
    /// <summary>
    /// 创建时间
    /// </summary>
    public string createTime;
    /// <summary>
    /// 更新时间
    /// </summary>
    public string updateTime;
}
