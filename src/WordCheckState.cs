/// <summary>
/// 词组检查结果.
/// </summary>
public enum WordCheckState
{
    NONE,
    OK,
    ERROR,
    UNSURE,
}
