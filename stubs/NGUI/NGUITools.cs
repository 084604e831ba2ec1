// Stand-in of NGUI 2.x NGUITools and NGUIMath (the members the game calls).
using System;
using UnityEngine;

public static class NGUITools
{
    // The camera that draws the layer: NGUI picks the first camera whose culling mask holds it; here
    // the camera on that layer, else the first camera.
    public static Camera FindCameraForLayer(int layer)
    {
        Camera aFirst = null;
        foreach (UnityEngine.Object aObj in Resources.FindObjectsOfTypeAll(typeof(Camera)))
        {
            Camera aCam = aObj as Camera;
            if (aCam == null || !aCam.gameObject.activeSelf) continue;
            if (aCam.gameObject.layer == layer) return aCam;
            if (aFirst == null) aFirst = aCam;
        }
        return aFirst;
    }
}

public static class NGUIMath
{
    // Bounds of all widgets under iRoot, in iRoot's local space (rotation ignored).
    public static Bounds CalculateRelativeWidgetBounds(Transform iRoot)
    {
        Vector3 aMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), aMax = -aMin;
        foreach (UIWidget aWidget in iRoot.GetComponentsInChildren<UIWidget>())
        {
            Vector2 aSize = aWidget.relativeSize, aOff = aWidget.pivotOffset;
            Vector3 aLo = new Vector3(aOff.x * aSize.x, (aOff.y - 1f) * aSize.y, 0f);
            Vector3 aHi = new Vector3((aOff.x + 1f) * aSize.x, aOff.y * aSize.y, 0f);
            for (Transform aTrans = aWidget.transform; aTrans != iRoot && aTrans != null; aTrans = aTrans.parent)
            {
                aLo = Scale(aLo, aTrans.localScale) + aTrans.localPosition;
                aHi = Scale(aHi, aTrans.localScale) + aTrans.localPosition;
            }
            aMin = new Vector3(MathF.Min(aMin.x, MathF.Min(aLo.x, aHi.x)), MathF.Min(aMin.y, MathF.Min(aLo.y, aHi.y)), MathF.Min(aMin.z, MathF.Min(aLo.z, aHi.z)));
            aMax = new Vector3(MathF.Max(aMax.x, MathF.Max(aLo.x, aHi.x)), MathF.Max(aMax.y, MathF.Max(aLo.y, aHi.y)), MathF.Max(aMax.z, MathF.Max(aLo.z, aHi.z)));
        }
        Bounds aBounds = new Bounds();
        if (aMin.x <= aMax.x) aBounds.size = aMax - aMin;
        return aBounds;
    }

    static Vector3 Scale(Vector3 iA, Vector3 iB) { return new Vector3(iA.x * iB.x, iA.y * iB.y, iA.z * iB.z); }

    // A rect in texture coordinates (0-1, origin bottom-left) to pixels (origin top-left).
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        float aX0 = rect.xMin * width, aX1 = rect.xMax * width;
        float aY0 = (1f - rect.yMax) * height, aY1 = (1f - rect.yMin) * height;
        if (round)
        {
            aX0 = Mathf.RoundToInt(aX0); aX1 = Mathf.RoundToInt(aX1);
            aY0 = Mathf.RoundToInt(aY0); aY1 = Mathf.RoundToInt(aY1);
        }
        return new Rect(aX0, aY0, aX1 - aX0, aY1 - aY0);
    }

    // Only Direct3D 9 Windows players need NGUI's half-pixel offset; the game runs as Android.
    public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale) { return pos; }
}
