/// <summary>
/// 用户任务信息
/// </summary>
public class TaskInfoEntity
{
    public string taskCode;
    public string taskDesc;
    /// <summary>
    /// 任务完成次数
    /// </summary>
    public int finishCount;
}
