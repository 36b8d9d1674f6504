/// <summary>
/// 题目格子的状态; None 是空格子(不在关卡里), 默认值不响应选择.
/// </summary>
public enum WordComState
{
    None,
    Normal,         // 题目给出的汉字
    UnSelected,     // 待填的空格
    SelectedEmpty,  // 选中的空格
    Finished,       // 已填, 词组还未确定
    Wrong,          // 已填, 词组错误
    WrongSelected,  // 已填错误, 并且选中
    Correct,        // 词组正确
}
