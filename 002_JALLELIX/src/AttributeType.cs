using System;

/// <summary>
/// オセロ属性列挙
/// </summary>
[Flags]
public enum AttributeType
{
    /// <summary>
    /// NONE has its own bit rather than zero. For example, RED | BLUE is 6.
    /// </summary>
    NONE = 1,
    RED = 2,
    BLUE = 4,
    GREEN = 8,
    YELLOW = 16,
    PURPLE = 32
}
