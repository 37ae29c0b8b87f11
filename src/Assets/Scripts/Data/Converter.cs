/*
 * Converts between byte arrays and marshalled structs, ints and strings. Struct reads copy into a
 * zero-filled buffer of the struct's marshalled size, then pass through unmanaged memory that is
 * freed in finally. Array forms step through the data by that size. String helpers cut at the
 * first zero byte or char and then trim.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

public static class Converter
{
    public static T Bytes2Struct<T>(byte[] data)
    {
        return Bytes2Struct<T>(data, 0);
    }

    static T Bytes2Struct<T>(byte[] data, int offset)
    {
        int size = Marshal.SizeOf(typeof(T));
        // If data is short or null, the tail stays zero. For example, a 12-byte struct read from 8
        // bytes gets its last 4 bytes as zero.
        byte[] buf = new byte[size];
        if (data != null)
            Array.Copy(data, offset, buf, 0, Math.Max(0, Math.Min(size, data.Length - offset)));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.Copy(buf, 0, ptr, size);
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }

    public static T[] Bytes2Structs<T>(byte[] data)
    {
        int size = Marshal.SizeOf(typeof(T));
        // Trailing bytes shorter than one struct are dropped. For example, 25 bytes with a 12-byte
        // struct give 2 structs.
        int count = data == null ? 0 : data.Length / size;
        T[] result = new T[count];
        for (int i = 0; i < count; i++)
            result[i] = Bytes2Struct<T>(data, i * size);
        return result;
    }

    public static byte[] Struct2Bytes<T>(T s)
    {
        int size = Marshal.SizeOf(typeof(T));
        byte[] buf = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.StructureToPtr(s, ptr, false);
            Marshal.Copy(ptr, buf, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return buf;
    }

    public static byte[] Structs2Bytes<T>(T[] s)
    {
        int size = Marshal.SizeOf(typeof(T));
        byte[] buf = new byte[size * s.Length];
        for (int i = 0; i < s.Length; i++)
            Array.Copy(Struct2Bytes(s[i]), 0, buf, i * size, size);
        return buf;
    }

    public static int Bytes2Int(byte[] data)
    {
        byte[] buf = new byte[4];
        // Data shorter than 4 bytes leaves the high bytes zero. BitConverter uses machine byte
        // order, so {1, 2} reads as 513 on little-endian hardware.
        Array.Copy(data, buf, Math.Min(4, data.Length));
        return BitConverter.ToInt32(buf, 0);
    }

    public static byte[] Int2Bytes(int value)
    {
        return BitConverter.GetBytes(value);
    }

    public static string Bytes2String(byte[] data)
    {
        if (data == null)
            return string.Empty;
        // With no zero byte the whole array is decoded. For example, {65, 66, 0, 67} gives "AB".
        int len = Array.IndexOf(data, (byte)0);
        return Encoding.UTF8.GetString(data, 0, len < 0 ? data.Length : len);
    }

    public static string RealTrim(string s)
    {
        if (s == null)
            return string.Empty;
        // Everything from the first '\0' onward is dropped before trimming, so "ab \0xy" becomes
        // "ab".
        int len = s.IndexOf('\0');
        return (len < 0 ? s : s.Substring(0, len)).Trim();
    }

    public static string RealTrim(ref string s)
    {
        s = RealTrim(s);
        return s;
    }

    public static string RealTrim(byte[] data)
    {
        return Bytes2String(data).Trim();
    }

    // G_ClassStatus.strName is byte[]: read as text here, as bytes by Bytes2String
    public static string RealTrim(ref byte[] data)
    {
        return RealTrim(data);
    }
}
