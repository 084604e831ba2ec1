/*
 * Two identical string-like structs wrap a char array for serialization and convert to and from
 * string. Equality builds strings from the whole arrays, so '\0' padding counts: "ab\0" and "ab"
 * are unequal under == and Equals, yet both convert to "ab" through the implicit string operator.
 * ToString also keeps the padding. Converting from a string gives an array exactly as long as the
 * string, with no padding added.
 */
using System;

[Serializable]
public struct WideChar64
{
    public char[] Text;

    public override bool Equals(object obj)
    {
        if (!(obj is WideChar64))
        {
            return false;
        }
        WideChar64 o_wc = (WideChar64)obj;
        // Delegates to ==, so Equals and the operators always agree.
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
    public static implicit operator string(WideChar64 w)
    {
        // Only this conversion strips the '\0' characters; ToString and the comparisons keep them.
        return new string(w.Text).Replace("\0", string.Empty);
    }
    public static implicit operator WideChar64(string s)
    {
        return new WideChar64
        {
            Text = s.ToCharArray()
        };
    }

    public static bool operator ==(WideChar64 w1, WideChar64 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        // Ordinal comparison of the full arrays, padding included.
        return string.Equals(s1, s2);
    }

    public static bool operator !=(WideChar64 w1, WideChar64 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return !string.Equals(s1, s2);
    }
}

[Serializable]
public struct WideChar100
{
    public char[] Text;

    public override bool Equals(object obj)
    {
        if (!(obj is WideChar100))
        {
            return false;
        }
        WideChar100 o_wc = (WideChar100)obj;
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
    public static implicit operator string(WideChar100 w)
    {
        return new string(w.Text).Replace("\0", string.Empty);
    }
    public static implicit operator WideChar100(string s)
    {
        return new WideChar100
        {
            Text = s.ToCharArray()
        };
    }

    public static bool operator ==(WideChar100 w1, WideChar100 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return string.Equals(s1, s2);
    }

    public static bool operator !=(WideChar100 w1, WideChar100 w2)
    {
        string s1 = new string(w1.Text);
        string s2 = new string(w2.Text);
        return !string.Equals(s1, s2);
    }
}
