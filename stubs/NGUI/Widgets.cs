// Stand-in of NGUI 2.x widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite, UITexture),
// UIFont/BMFont and UIAtlas: they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    Texture mTex;
    Transform mTrans;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get; set; }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public virtual Texture mainTexture { get { return mTex; } set { mTex = value; } }
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    // Size of the widget's geometry in its own local space (scaled by localScale to pixels).
    public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

    // Where the geometry starts relative to the pivot, in units of relativeSize (NGUI's pivotOffset).
    internal Vector2 pivotOffset
    {
        get
        {
            int aCol = (int)mPivot % 3, aRow = (int)mPivot / 3;
            return new Vector2(-0.5f * aCol, 0.5f * aRow);
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 aPos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.RoundToInt(aPos.x), Mathf.RoundToInt(aPos.y), Mathf.RoundToInt(aPos.z));
        Vector3 aScale = cachedTransform.localScale;
        cachedTransform.localScale = new Vector3(Mathf.RoundToInt(aScale.x), Mathf.RoundToInt(aScale.y), 1f);
    }
}

public class UILabel : UIWidget
{
    string mText = "";

    public UIFont font { get; set; }
    public string text { get { return mText; } set { if (value != null) mText = value; } }
    public int lineWidth { get; set; }
    public int maxLineCount { get; set; }

    // Printed size in units of the font size (the label's localScale): one unit a character, one a line;
    // lines wrap at lineWidth pixels. Colour codes such as [ff0000] and [-] are not printed.
    public override Vector2 relativeSize
    {
        get
        {
            string aText = Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "");
            if (aText.Length == 0) return new Vector2(1f, 1f);
            float aSize = Math.Max(1f, cachedTransform.localScale.x);
            int aPerLine = lineWidth > 0 ? Math.Max(1, (int)(lineWidth / aSize)) : int.MaxValue;
            int aLines = 0, aWidth = 0;
            foreach (string aLine in aText.Split('\n'))
            {
                aLines += Math.Max(1, (aLine.Length + aPerLine - 1) / aPerLine);
                aWidth = Math.Max(aWidth, Math.Min(aLine.Length, aPerLine));
            }
            if (maxLineCount > 0) aLines = Math.Min(aLines, maxLineCount);
            return new Vector2(aWidth, aLines);
        }
    }
}

public class UISprite : UIWidget
{
    // The atlas's art is not there: a blank atlas until the code sets one.
    public UIAtlas atlas { get; set; } = (UIAtlas)Resources.Load("Atlas", typeof(UIAtlas));
    public string spriteName { get; set; }

    // Pixel-perfect: the sprite's size in the atlas.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UIAtlas.Sprite aSprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (aSprite != null)
            cachedTransform.localScale = new Vector3(Mathf.RoundToInt(aSprite.outer.width), Mathf.RoundToInt(aSprite.outer.height), 1f);
    }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }

public class UITexture : UIWidget
{
    public Shader shader { get; set; }

    // Pixel-perfect: the texture's size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture aTex = mainTexture;
        if (aTex != null) cachedTransform.localScale = new Vector3(aTex.width, aTex.height, 1f);
    }
}

public class BMFont
{
    public int texWidth { get; set; }
    public int texHeight { get; set; }
}

public class UIFont : MonoBehaviour
{
    BMFont mFont = new BMFont();
    // The fonts' art is not there: each UIFont holds a blank dynamic font.
    Font mDynamicFont = new Font();

    public BMFont bmFont { get { return mFont; } set { mFont = value; } }
    public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
}

public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { Pixels, TexCoords }

    public class Sprite
    {
        public string name;
        public Rect outer;
        public Rect inner;
        public float paddingLeft;
        public float paddingRight;
        public float paddingTop;
        public float paddingBottom;
    }

    List<Sprite> mSprites = new List<Sprite>();

    public List<Sprite> spriteList { get { return mSprites; } set { mSprites = value; } }
    public Material spriteMaterial { get; set; }
    public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
    public Coordinates coordinates { get; set; }

    public Sprite GetSprite(string iName)
    {
        if (string.IsNullOrEmpty(iName)) return null;
        foreach (Sprite aSprite in mSprites)
            if (aSprite.name == iName) return aSprite;
        return null;
    }

    // NGUI rebuilds the geometry of the widgets that use the atlas; nothing is drawn here.
    public void MarkAsDirty() { }
}
