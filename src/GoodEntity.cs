/// <summary>
/// Item available for redemption; price and freight are integers.
/// </summary>
public class GoodEntity
{
    /// <summary>
    /// 商品主键
    /// </summary>
    public string id;
    /// <summary>
    /// 商品名称
    /// </summary>
    public string name;
    /// <summary>
    /// 价格
    /// </summary>
    public int price;
    /// <summary>
    /// 运费
    /// </summary>
    public int freight;
    /// <summary>
    /// 海报图片
    /// </summary>
    public string poster;
    /// <summary>
    /// 大海报图片
    /// </summary>
    public string posterBig;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 详情
    /// </summary>
    public string detail;
    /// <summary>
    /// 详情页URL 暂时不用 请用detail(富文本json)
    /// </summary>
    public string detailUrl;
    /// <summary>
    /// 创建时间
    /// </summary>
    public string creatTime;
    /// <summary>
    /// 更新时间
    /// </summary>
    public string updateTime;
    /// <summary>
    /// 预留字段
    /// </summary>
    public string remark;
}
