/// <summary>
/// Lists the languages the game can show its text in.
/// </summary>
public enum Language//游戏中语言枚举
{
    /// <summary>
    /// 中文
    /// </summary>
    Chinese,
    /// <summary>
    /// 英文
    /// </summary>
    English,
}
