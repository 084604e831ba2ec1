/*
 * Shared enums for text encoding, game type, connection state and bundle load progress, plus small
 * holders for a background image and a byte buffer.
 */
using System;
using UnityEngine;

internal class Authorize
{
}

public enum EExtLanguage : byte
{
    ASCII = 0,
    UTF8,
}

public enum EGameType : int
{
	Lobby = 0,
	AllIn,
}

public enum EConnectStatus : byte
{
	Disconnect = 0,
	Connect,
}

public enum ABLoadType : int
{
	New = 0,
	Loading,
	Ok,
}

internal struct BackgroundInfo
{
    public Texture2D Image;
    public Rect Rectangle;
}

public struct ByteArray
{
    public int Index;
    public int Size;
    public byte[] Data;
}
