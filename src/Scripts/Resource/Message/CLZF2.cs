/// <summary>
/// The output buffer starts at four times the input length, at least 64 bytes, grows to at least
/// double when a run would not fit, and is trimmed to the bytes written.
/// </summary>
public static class CLZF2
{
    /// <summary>
    /// 解压 LZF 数据（liblzf 格式，无长度头），失败返回 null
    /// </summary>
    public static byte[] DllDecompress(byte[] input)
    {
        if (input == null)
        {
            return null;
        }
        byte[] output = new byte[System.Math.Max(64, input.Length * 4)];
        int iIn = 0;
        int iOut = 0;
        while (iIn < input.Length)
        {
            int ctrl = input[iIn++];
            int len;
            int from;
            // Control bytes below 32 start a literal run of ctrl+1 bytes copied from the input;
            // for example, 0x03 copies the next four bytes.
            if (ctrl < 32)
            {
                len = ctrl + 1;
                if (iIn + len > input.Length)
                {
                    return null;
                }
                from = -1;
            }
            else
            {
                // Otherwise the top three bits give the match length minus 2, where 7 means an
                // extra length byte follows. For example, ctrl 0x45 gives 2+2 = 4 bytes.
                len = ctrl >> 5;
                if (len == 7)
                {
                    if (iIn >= input.Length)
                    {
                        return null;
                    }
                    len += input[iIn++];
                }
                len += 2;
                if (iIn >= input.Length)
                {
                    return null;
                }
                // The distance back is the low five bits of ctrl shifted up by 8, plus the next
                // byte, plus one. For example, ctrl 0x45 followed by 0x10 reaches (5<<8)+16+1 =
                // 1297 bytes back. A reference before the start of the output returns null.
                from = iOut - ((ctrl & 0x1F) << 8) - input[iIn++] - 1;
                if (from < 0)
                {
                    return null;
                }
            }
            if (iOut + len > output.Length)
            {
                System.Array.Resize(ref output, System.Math.Max(output.Length * 2, iOut + len));
            }
            for (int i = 0; i < len; i++)
            {
                // Copying one byte at a time from earlier output lets a match overlap the bytes it
                // is writing, so a short pattern repeats.
                output[iOut++] = (from < 0) ? input[iIn++] : output[from + i];
            }
        }
        System.Array.Resize(ref output, iOut);
        return output;
    }
}
