/// <summary>
/// Parses a numeric string and shows it centred with no effect; non-numeric text throws on parse.
/// </summary>
public class Number : ArtDigits
{
    public void SetValue(string strValue)
    {
        SetValueEffect(int.Parse(strValue), EAlign.Middle, EEffect.None);
    }
}
