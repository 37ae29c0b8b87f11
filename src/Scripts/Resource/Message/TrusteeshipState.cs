/// <summary>
/// Five raid states; WndTrusteeship treats CLOSE like having no raid at all.
/// </summary>
public enum TrusteeshipState
{
    TITLE,
    PLAYING,
    STOP,
    CANCLE,
    CLOSE,
}
