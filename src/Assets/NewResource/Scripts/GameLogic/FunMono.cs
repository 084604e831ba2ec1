/*
 * Turns a start value, an end value and a duration into a per-frame sequence for coroutines. Rate
 * yields progress fractions built from Time.deltaTime, and each public method maps every fraction
 * to a point, a number, a color or a sine value. Each enumeration reads Time.deltaTime lazily, so
 * it should be advanced once per frame. The last item is always the exact end value, because Rate
 * finishes with 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 在 Coroutine 的 foreach 中每格傳回一個插值：依 Time.deltaTime 從起點走到終點，共 iTime 秒，最後一次必為終點
/// </summary>
public static class FunMono
{
    // 每格的進度 0~1
    private static IEnumerable<float> Rate(float iTime)
    {
        // Progress is elapsed time over iTime, starting at 0. For example, iTime 1 with 0.25 s
        // frames gives 0, 0.25, 0.5, 0.75 and then 1; an iTime of zero or less produces only the
        // final 1.
        for (float aTime = 0; aTime < iTime; aTime += Time.deltaTime)
            yield return aTime / iTime;
        yield return 1f;
    }

    public static IEnumerable<Vector3> Line(Vector3 iSour, Vector3 iDest, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return iSour + (iDest - iSour) * aRate;
    }

    public static IEnumerable<int> Line(int iSour, int iDest, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return Mathf.RoundToInt(iSour + (iDest - iSour) * aRate);
    }

    public static IEnumerable<Color> Line(Color iSour, Color iDest, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return Color.Lerp(iSour, iDest, aRate);
    }

    /// <summary>二次貝茲曲線，iCurve 為控制點</summary>
    public static IEnumerable<Vector3> Bezier(Vector3 iSour, Vector3 iCurve, Vector3 iDest, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return iSour.QuBezier(iDest, iCurve, aRate);
    }

    /// <summary>以兩點連線為直徑走半圓(在 XY 平面)</summary>
    public static IEnumerable<Vector3> SemiCircle(Vector3 iSour, Vector3 iDest, float iTime)
    {
        Vector3 aCenter = (iSour + iDest) / 2;
        Vector3 aRadius = iSour - aCenter;
        // The radius is turned 90° in the XY plane, so angle 0 gives iSour and π gives iDest. For
        // (0,0,0) to (2,0,0) the halfway point is (1,-1,0).
        Vector3 aNormal = new Vector3(-aRadius.y, aRadius.x, 0);
        foreach (float aRate in Rate(iTime))
        {
            float aAngle = aRate * Mathf.PI;
            yield return aCenter + aRadius * (float)System.Math.Cos(aAngle) + aNormal * Mathf.Sin(aAngle);
        }
    }

    /// <summary>直線前進，Y 加上 iHigh * sin 的跳躍弧</summary>
    public static IEnumerable<Vector3> SinY(Vector3 iSour, Vector3 iDest, float iHigh, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return iSour + (iDest - iSour) * aRate + new Vector3(0, iHigh * Mathf.Sin(aRate * Mathf.PI), 0);
    }

    /// <summary>角度從 iSour 到 iDest 度的 sin 值</summary>
    public static IEnumerable<float> Sin(int iSour, int iDest, float iTime)
    {
        foreach (float aRate in Rate(iTime))
            yield return Mathf.Sin((iSour + (iDest - iSour) * aRate) * Mathf.Deg2Rad);
    }
}
