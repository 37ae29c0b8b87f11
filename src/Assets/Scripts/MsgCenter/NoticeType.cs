/// <summary>
/// Two values: Loop is 0 and Printing is 1.
/// </summary>
public enum NoticeType
{
    Loop,
    Printing,
}
