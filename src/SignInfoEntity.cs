/// <summary>
/// 今日签到信息
/// </summary>
public class SignInfoEntity
{
    /// <summary>
    /// 连续签到天数
    /// </summary>
    public int serialDay;
    /// <summary>
    /// 今天是否已签到
    /// </summary>
    public bool isSignDay;
}
