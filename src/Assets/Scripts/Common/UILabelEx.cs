// the text for the current language: the Chinese source text, the only language shipped
public static class UILabelEx
{
    public static string Get(string key)
    {
        return key == null ? string.Empty : key.Replace("\\n", "\n");
    }

    public static string Format(string fmt, params object[] args)
    {
        return string.Format(Get(fmt), args);
    }
}
