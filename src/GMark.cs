using System;

/// <summary>
/// 旗標：byte 陣列中的位元，第 i 個旗標在 [i / 8] 的第 (i % 8) 位
/// </summary>
public static class GMark
{
    /// <summary>旗標 iIdx 是否有設</summary>
    public static bool Is(byte[] iMark, object iIdx)
    {
        int aIdx = Convert.ToInt32(iIdx);
        if (iMark == null || aIdx < 0 || aIdx / 8 >= iMark.Length)
            return false;
        return (iMark[aIdx / 8] & (1 << (aIdx % 8))) != 0;
    }

    /// <summary>設定旗標 iIdx 為 ibValue(陣列不夠長時加長)，傳回 ibValue</summary>
    public static bool Is(ref byte[] iMark, ushort iIdx, bool ibValue)
    {
        if (iMark == null)
            iMark = new byte[0];
        if (iIdx / 8 >= iMark.Length)
            Array.Resize(ref iMark, iIdx / 8 + 1);
        if (ibValue)
            iMark[iIdx / 8] |= (byte)(1 << (iIdx % 8));
        else
            iMark[iIdx / 8] &= (byte)~(1 << (iIdx % 8));
        return ibValue;
    }
}
