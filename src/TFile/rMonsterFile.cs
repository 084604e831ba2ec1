/*
 * Declares the column layout of one monster row and a file class that adds nothing to TLoadFile,
 * so any lookup on monster data goes through members inherited from that base.
 */
using System;

/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rMonsterType
{
    public ushort ID;
    public ushort Size;
    public int Atk;
    public int HP;
    public int Def;
    public byte StartCD;
    public byte CD;
    public ushort PetID;
    public ushort Exp;
    public byte Attribute;
    public ushort Height;
    public byte SizeRate;
    public ushort AttackMode;
}
//----------------------------------------------------
// 檔案主體
public class TMonsterFile : TLoadFile<rMonsterType>
{
    //---------------------------------------------------------------------
}
