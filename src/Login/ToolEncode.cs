/*
 * Returns the MD5 of a string's UTF-8 bytes as 32 lowercase hex characters.
 */
using System.Text;

public static class ToolEncode
{
    public static string GetMd5(string str)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str));
        return System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
