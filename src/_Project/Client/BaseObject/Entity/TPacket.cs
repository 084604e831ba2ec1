/*
 * Builds outgoing message bodies by appending little-endian values to a buffer that grows as
 * needed. It reads incoming bodies by taking bytes from a ByteArray and advancing its Index.
 * TSocket sends mData up to mSize behind its header, and the protocol handlers call the GetBufTo
 * readers in exactly the order the server wrote the fields.
 */
using System;
using System.Buffers.Binary;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// TPacket：網路封包的內容(不含TGateHeader)
/// Push*：依序寫入 mData；GetBufTo*：從收到的 ByteArray 依序讀出(Index 往後移)
/// 格式：數值為 little-endian；字串 = 長度(byte數) + UTF-8；
///       JSON記錄(PushType / GetBufToJSON) = 2 byte長度的字串，內容為該記錄的 JSON
/// </summary>
public class TPacket
{
    /// <summary>
    /// Only the first mSize bytes are content; Clear resets mSize but keeps the buffer for reuse.
    /// </summary>
    public byte[] mData = new byte[64];
    public int mSize = 0;

    public void Clear()
    {
        mSize = 0;
    }
    //---------------------------------------------------------------------
    private Span<byte> Reserve(int iLen)
    {
        // The buffer at least doubles: with 64 bytes and mSize 60, reserving 10 resizes it to
        // max(128, 70) = 128.
        if (mSize + iLen > mData.Length)
            Array.Resize(ref mData, Math.Max(mData.Length * 2, mSize + iLen));
        Span<byte> aSpan = new Span<byte>(mData, mSize, iLen);
        mSize += iLen;
        return aSpan;
    }

    public void PushByte(byte iValue)
    {
        Reserve(1)[0] = iValue;
    }

    public void PushWord(ushort iValue)
    {
        BinaryPrimitives.WriteUInt16LittleEndian(Reserve(2), iValue);
    }

    public void PushDWord(int iValue)
    {
        BinaryPrimitives.WriteInt32LittleEndian(Reserve(4), iValue);
    }

    public void PushDWord(uint iValue)
    {
        BinaryPrimitives.WriteUInt32LittleEndian(Reserve(4), iValue);
    }

    public void PushDouble(double iValue)
    {
        BinaryPrimitives.WriteDoubleLittleEndian(Reserve(8), iValue);
    }

    /// <summary>iLenBytes：長度欄位的byte數(0：不寫長度, 1, 2, 4)</summary>
    public void PushString(string iValue, int iLenBytes)
    {
        byte[] aBytes = Encoding.UTF8.GetBytes(iValue ?? string.Empty);
        // Only 1, 2 or 4 write a length prefix; 0 or any other value writes just the bytes.
        if (iLenBytes == 1) PushByte((byte)aBytes.Length);
        else if (iLenBytes == 2) PushWord((ushort)aBytes.Length);
        else if (iLenBytes == 4) PushDWord(aBytes.Length);
        aBytes.CopyTo(Reserve(aBytes.Length));
    }

    public void PushType<T>(T iData)
    {
        // Uses a 2-byte length so GetBufToJSON, which reads through GetBufToStr, can read the
        // record back.
        PushString(JsonConvert.SerializeObject(iData), 2);
    }
    //---------------------------------------------------------------------
    private static ReadOnlySpan<byte> Take(ref ByteArray ioBuf, int iLen)
    {
        // The check comes before Index advances, so Index stays unchanged when a read would run
        // past the end.
        if (ioBuf.Index + iLen > ioBuf.Size)
            throw new IndexOutOfRangeException("TPacket: read past the end of the message");
        ReadOnlySpan<byte> aSpan = new ReadOnlySpan<byte>(ioBuf.Data, ioBuf.Index, iLen);
        ioBuf.Index += iLen;
        return aSpan;
    }

    public byte GetBufToByte(ref ByteArray ioBuf)
    {
        return Take(ref ioBuf, 1)[0];
    }

    public ushort GetBufToWord(ref ByteArray ioBuf)
    {
        return BinaryPrimitives.ReadUInt16LittleEndian(Take(ref ioBuf, 2));
    }

    public uint GetBufToDWord(ref ByteArray ioBuf)
    {
        return BinaryPrimitives.ReadUInt32LittleEndian(Take(ref ioBuf, 4));
    }

    public int GetBufToInt(ref ByteArray ioBuf)
    {
        return BinaryPrimitives.ReadInt32LittleEndian(Take(ref ioBuf, 4));
    }

    public double GetBufToDouble(ref ByteArray ioBuf)
    {
        return BinaryPrimitives.ReadDoubleLittleEndian(Take(ref ioBuf, 8));
    }

    public string GetBufToStr(ref ByteArray ioBuf)
    {
        // String reads always take a 2-byte length, which matches PushString with iLenBytes 2.
        int aLen = GetBufToWord(ref ioBuf);
        return Encoding.UTF8.GetString(Take(ref ioBuf, aLen));
    }

    /// <summary>讀一筆JSON記錄到ioData；iNoThrow：記錄無法解析時回傳false而不丟例外</summary>
    public bool GetBufToJSON<T>(ref ByteArray ioBuf, ref T ioData, bool iNoThrow = false)
    {
        // The string is consumed before parsing, so after a caught failure the next read still
        // starts at the following field; ioData keeps its old value because the assignment never
        // ran.
        string aText = GetBufToStr(ref ioBuf);
        try
        {
            ioData = JsonConvert.DeserializeObject<T>(aText);
            return true;
        }
        catch (JsonException aEx)
        {
            if (!iNoThrow)
                throw;
            UnityEngine.Debug.LogError("TPacket.GetBufToJSON<" + typeof(T).Name + ">: " + aEx.Message);
            return false;
        }
    }
}
