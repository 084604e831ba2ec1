/*
 * Extension methods that shorten common Transform work on GameObjects and Components, plus string
 * parsing, hashing, date conversion and quadratic Bézier evaluation. The GameObject overloads
 * forward to the Transform or Component versions. The string helpers return 0 instead of throwing
 * when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 擴充函式：Unity 物件、字串與數字的常用操作
/// </summary>
public static class Extension
{
    #region GameObject / Component
    /// <summary>以 "a/b/c" 路徑找子物件</summary>
    public static Transform FindChild(this GameObject iObj, string iPath)
    {
        return iObj.transform.FindChild(iPath);
    }

    public static Transform FindChild(this Component iCom, string iPath)
    {
        return iCom.transform.FindChild(iPath);
    }

    /// <summary>掛到 iParent 底下，保持原本的區域位置、旋轉與大小</summary>
    public static void AddChild(this GameObject iParent, GameObject iChild)
    {
        AddChild(iParent.transform, iChild);
    }

    public static void AddChild(this Component iParent, GameObject iChild)
    {
        // Local position, rotation and scale are saved first because assigning a parent keeps the
        // world transform and rewrites these local values. Restoring them places the child
        // relative to its new parent as it was to its old one.
        Transform aTrans = iChild.transform;
        Vector3 aPos = aTrans.localPosition;
        Quaternion aRot = aTrans.localRotation;
        Vector3 aScale = aTrans.localScale;
        aTrans.parent = iParent.transform;
        aTrans.localPosition = aPos;
        aTrans.localRotation = aRot;
        aTrans.localScale = aScale;
    }

    /// <summary>刪除所有子物件</summary>
    public static void RemoveAllChild(this Component iCom)
    {
        List<Transform> aChildList = new List<Transform>();
        // Children are copied to a list first, since detaching them while enumerating the
        // transform would change the collection being walked.
        foreach (Transform aChild in iCom.transform)
            aChildList.Add(aChild);
        foreach (Transform aChild in aChildList)
        {
            // Detaching removes the child right away, while Destroy only takes effect later in the
            // frame.
            aChild.parent = null;
            UnityEngine.Object.Destroy(aChild.gameObject);
        }
    }

    public static void LocalPostion(this GameObject iObj, Vector3 iPos)
    {
        iObj.transform.localPosition = iPos;
    }

    public static void LocalPostion(this Component iCom, Vector3 iPos)
    {
        iCom.transform.localPosition = iPos;
    }

    public static void LocalScale(this GameObject iObj, Vector3 iScale)
    {
        iObj.transform.localScale = iScale;
    }

    public static void LocalScale(this Component iCom, Vector3 iScale)
    {
        iCom.transform.localScale = iScale;
    }

    public static void EulerAngles(this GameObject iObj, Vector3 iAngles)
    {
        iObj.transform.eulerAngles = iAngles;
    }

    public static T AddComponent<T>(this Component iCom) where T : Component
    {
        return iCom.gameObject.AddComponent<T>();
    }

    public static void SetActiveRecursively(this Component iCom, bool iActive)
    {
        iCom.gameObject.SetActiveRecursively(iActive);
    }
    #endregion

    #region string / number
    /// <summary>轉成整數，失敗為 0</summary>
    public static int ToInt(this string iStr)
    {
        int aValue;
        // Null, blank or non-numeric text such as "12a" gives 0, as does a value outside the int
        // range.
        return int.TryParse(iStr, out aValue) ? aValue : 0;
    }

    public static byte ToByte(this string iStr)
    {
        byte aValue;
        // Values outside 0–255, such as "256", also give 0.
        return byte.TryParse(iStr, out aValue) ? aValue : (byte)0;
    }

    public static byte[] ToByteArray(this string iStr)
    {
        return Encoding.UTF8.GetBytes(iStr);
    }

    /// <summary>UTF8 的 MD5，小寫16進位</summary>
    public static string ToMD5(this string iStr)
    {
        using (MD5 aMD5 = MD5.Create())
        {
            StringBuilder aSb = new StringBuilder();
            foreach (byte aByte in aMD5.ComputeHash(Encoding.UTF8.GetBytes(iStr)))
                aSb.Append(aByte.ToString("x2"));
            return aSb.ToString();
        }
    }

    /// <summary>Server 的時間(OLE Automation 日期)轉 DateTime</summary>
    public static DateTime ToDateTime(this double iTime)
    {
        return DateTime.FromOADate(iTime);
    }

    /// <summary>二次貝茲曲線：iSour 到 iDest，控制點 iCurve，iT 0~1</summary>
    public static Vector3 QuBezier(this Vector3 iSour, Vector3 iDest, Vector3 iCurve, float iT)
    {
        float aU = 1 - iT;
        // The weights are (1-t)², 2(1-t)t and t². So t = 0 gives iSour, t = 1 gives iDest, and t =
        // 0.5 gives 0.25·iSour + 0.5·iCurve + 0.25·iDest.
        return aU * aU * iSour + 2 * aU * iT * iCurve + iT * iT * iDest;
    }
    #endregion
}
