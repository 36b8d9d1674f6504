/// <summary>
/// 每日宝箱页面及其权重.
/// </summary>
public class H5ConfigEntity
{
    public string url;
    public int weight;
}
