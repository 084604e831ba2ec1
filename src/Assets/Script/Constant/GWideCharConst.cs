/*
 * Defines integer size constants and two serializable structs that wrap a char array, convert to
 * and from string, and compare by text content. Converting to string strips NUL characters, but
 * ToString and equality keep them. So a buffer holding "ab\0" converts to the same string as "ab",
 * yet the two compare unequal.
 */
using System;

/// <summary>
/// 设置常量大小
/// </summary>
public class GWideCharConst
{
    /// <summary>
    /// These are plain sizes; neither struct below checks or pads Text to any of them.
    /// </summary>
    public const int		Len_16	                = 16;
    public const int		Len_32	                = 32;
    public const int		Len_64	                = 64;
    public const int		Len_100	                = 100;
    public const int		Len_200	                = 200;
}

[Serializable]
public struct WideChar16
{
    /// <summary>
    /// Keeps the characters exactly as assigned, trailing NULs included, with no fixed length.
    /// </summary>
    public char[] Text;

    public override bool Equals(object obj)
    {
        if (!(obj is WideChar16))
        {
            return false;
        }
        WideChar16 o_wc = (WideChar16)obj;
        // Defers to operator ==, so Equals also counts NUL characters.
        return this == o_wc;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return new string(Text);
    }
    public static implicit operator string(WideChar16 w)
    {
        // Removes every NUL, so a padded buffer "ab\0\0" yields "ab".
        return new string(w.Text).Replace("\0", string.Empty);
    }
    public static implicit operator WideChar16(string s)
    {
        // Copies the string's characters with no padding or truncation; a null string throws on
        // ToCharArray.
        return new WideChar16
        {
            Text = s.ToCharArray()
        };
    }

    public static bool operator ==(WideChar16 w1, WideChar16 w2)
    {
        // Compares the raw text ordinally, NULs included, so "ab\0" and "ab" differ here.
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return string.Equals(s1, s2);
    }

    public static bool operator !=(WideChar16 w1, WideChar16 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return !string.Equals(s1, s2);
    }
}

[Serializable]
public struct WideChar32
{
    public char[] Text;

    public override bool Equals(object obj)
    {
        if (!(obj is WideChar32))
        {
            return false;
        }
        WideChar32 o_wc = (WideChar32)obj;
        return this == o_wc;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return new string(Text);
    }
    public static implicit operator string(WideChar32 w)
    {
        // As in WideChar16, NULs are stripped only by this conversion, not by ToString or ==.
        return new string(w.Text).Replace("\0", string.Empty);
    }
    public static implicit operator WideChar32(string s)
    {
        return new WideChar32
        {
            Text = s.ToCharArray()
        };
    }

    public static bool operator ==(WideChar32 w1, WideChar32 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return string.Equals(s1, s2);
    }

    public static bool operator !=(WideChar32 w1, WideChar32 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return !string.Equals(s1, s2);
    }
}
