/*
 * Keeps records of T keyed by the string form of their ID field, with a key list that keeps
 * insertion order so index lookups stay stable. Tables are filled from JSON bytes. Save files are
 * read from persistent storage and XORed with a one-byte key, and every add, delete or clear
 * rewrites the whole file from the key list, in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// TLoadFile：資料表與存檔的主體，每筆rXXXXXType以它的ID欄位存放
/// 資料表：LoadJson讀入JSON陣列
/// 存檔：LoadDataFromFile讀入 persistentDataPath + GGameConst.mDataPath + 檔名 的JSON陣列(iKey非0時每個byte與iKey互斥或)，
///       AddData/DelData/ClearData後立即寫回
/// </summary>
public class TLoadFile<T> where T : class
{
    /// <summary>
    /// Looked up once per T by reflection; LoadJson reads each record's public ID field through it.
    /// </summary>
    private static readonly FieldInfo mIDField = typeof(T).GetField("ID");
    protected List<string> mKeys = new List<string>();
    protected Dictionary<string, T> mData = new Dictionary<string, T>();
    private string mFileName;
    private byte mKey;
    //---------------------------------------------------------------------
    public void LoadJson(byte[] iBytes)
    {
        mKeys.Clear();
        mData.Clear();
        if (iBytes == null) return;
        // A leading byte-order mark is trimmed before parsing, and a JSON null yields an empty
        // table.
        List<T> aList = JsonConvert.DeserializeObject<List<T>>(Encoding.UTF8.GetString(iBytes).TrimStart('\uFEFF'));
        if (aList == null) return;
        foreach (T aData in aList)
        {
            if (aData == null) continue;
            string aID = mIDField.GetValue(aData).ToString();
            // A repeated ID replaces the earlier record but keeps that record's first position in
            // mKeys.
            if (!mData.ContainsKey(aID)) mKeys.Add(aID);
            mData[aID] = aData;
        }
    }
    //---------------------------------------------------------------------
    public void LoadDataFromFile(string iFileName, int iKey = 0)
    {
        mFileName = Application.persistentDataPath + GGameConst.mDataPath + iFileName;
        mKey = (byte)iKey;
        // A missing file loads as an empty table; mFileName is still set, so the first change
        // creates the file.
        LoadJson(File.Exists(mFileName) ? Xor(File.ReadAllBytes(mFileName)) : null);
    }
    //---------------------------------------------------------------------
    private byte[] Xor(byte[] iBytes)
    {
        // XOR with the same key undoes itself, so this one routine both decodes on load and
        // encodes on save; it changes the passed array in place.
        for (int i = 0; i < iBytes.Length; i++) iBytes[i] ^= mKey;
        return iBytes;
    }
    //---------------------------------------------------------------------
    protected void SaveDataToFile()
    {
        // Tables filled only through LoadJson have no file name, so their changes stay in memory.
        if (mFileName == null) return;
        List<T> aList = new List<T>();
        foreach (string aID in mKeys) aList.Add(mData[aID]);
        Directory.CreateDirectory(Path.GetDirectoryName(mFileName));
        File.WriteAllBytes(mFileName, Xor(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(aList))));
    }
    //---------------------------------------------------------------------
    public T GetRecordByID(int iID)
    {
        return GetRecordByID(iID.ToString());
    }
    //---------------------------------------------------------------------
    public T GetRecordByID(string iID)
    {
        T aData;
        mData.TryGetValue(iID, out aData);
        return aData;
    }
    //---------------------------------------------------------------------
    public T GetRecordByIndex(int iIdx)
    {
        // An index out of range returns null instead of throwing.
        if (iIdx < 0 || iIdx >= mKeys.Count) return null;
        return mData[mKeys[iIdx]];
    }
    //---------------------------------------------------------------------
    public int GetRecordAmount()
    {
        return mKeys.Count;
    }
    //---------------------------------------------------------------------
    // 新增或替換(保持原位置)
    public void AddData(int iID, T iData)
    {
        string aID = iID.ToString();
        if (!mData.ContainsKey(aID)) mKeys.Add(aID);
        mData[aID] = iData;
        SaveDataToFile();
    }
    //---------------------------------------------------------------------
    public void DelData(string iID)
    {
        // An unknown ID changes nothing, but the file is still rewritten.
        if (mData.Remove(iID)) mKeys.Remove(iID);
        SaveDataToFile();
    }
    //---------------------------------------------------------------------
    public void ClearData()
    {
        mKeys.Clear();
        mData.Clear();
        SaveDataToFile();
    }
    //---------------------------------------------------------------------
    // 取得未使用的最小ID
    public ushort GetEmpty()
    {
        // Scans upward from 1; with IDs 1, 2 and 4 stored, this returns 3.
        ushort aID = 1;
        while (mData.ContainsKey(aID.ToString())) aID++;
        return aID;
    }
}
