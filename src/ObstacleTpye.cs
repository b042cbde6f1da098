/// <summary>
/// Tells apart obstacles that are characters from plain blocking objects.
/// </summary>
public enum ObstacleTpye//障碍物类型枚举
{
    /// <summary>
    /// 人物
    /// </summary>
    Role,
    /// <summary>
    /// 障碍物
    /// </summary>
    Block,
}
