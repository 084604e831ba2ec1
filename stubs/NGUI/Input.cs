// Stand-in of NGUI 2.x input: UICamera (touches enter through its static Click/Press/Hover/Drop/Drag, which send
// OnClick / OnPress(bool) / OnTouchHover(bool) / OnDrop(GameObject) / OnDrag(Vector2) to the touched object), UIEventListener,
// UIButtonColor/UIButton and UIInput.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // A touch reaches only what NGUI's raycast would hit: an active object whose collider and button are enabled.
    static bool Touchable(GameObject iGo)
    {
        if (iGo == null) return false;
        for (Transform aTrans = iGo.transform; aTrans != null; aTrans = aTrans.parent)
            if (!aTrans.gameObject.activeSelf) return false;
        Collider aCol = iGo.GetComponent<Collider>();
        if (aCol != null && !aCol.enabled) return false;
        UIButton aBtn = iGo.GetComponent<UIButton>();
        return aBtn == null || aBtn.isEnabled;
    }

    public static void Click(GameObject iGo)
    {
        if (Touchable(iGo)) iGo.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public static void Press(GameObject iGo, bool iPressed)
    {
        if (Touchable(iGo)) iGo.SendMessage("OnPress", iPressed, SendMessageOptions.DontRequireReceiver);
    }

    public static void Hover(GameObject iGo, bool iOver)
    {
        if (Touchable(iGo)) iGo.SendMessage("OnTouchHover", iOver, SendMessageOptions.DontRequireReceiver);
    }

    public static void Drop(GameObject iDragged, GameObject iTarget)
    {
        if (Touchable(iTarget)) iTarget.SendMessage("OnDrop", iDragged, SendMessageOptions.DontRequireReceiver);
    }

    public static void Drag(GameObject iGo, Vector2 iDelta)
    {
        if (Touchable(iGo)) iGo.SendMessage("OnDrag", iDelta, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
}

public class UIButtonColor : MonoBehaviour { }

public class UIButton : UIButtonColor
{
    bool mEnabled = true;
    bool mInit;
    Color mDefaultColor;

    // As in NGUI, a disabled button's collider is off, so touches miss it; its colour turns grey.
    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            Collider aCol = GetComponent<Collider>();
            if (aCol != null) aCol.enabled = value;
            if (mEnabled == value) return;
            mEnabled = value;
            UpdateColor(value, false);
        }
    }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UIWidget aWidget = GetComponentInChildren<UIWidget>();
        if (aWidget == null) return;
        if (!mInit)
        {
            mInit = true;
            mDefaultColor = aWidget.color;
        }
        Color aColor = shouldBeEnabled ? mDefaultColor : Color.gray;
        TweenColor aTween = TweenColor.Begin(gameObject, 0.15f, aColor);
        if (immediate)
        {
            aTween.color = aColor;
            aTween.enabled = false;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public Color activeColor = Color.white;
    public int maxChars;

    string mText = "";
    string mDefaultText;
    UILabel mLabel;
    bool mInit;

    // What was typed (cut at maxChars); the label shows it, or its own first text while nothing is typed.
    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
            if (!mInit)
            {
                mInit = true;
                mLabel = GetComponentInChildren<UILabel>();
                if (mLabel != null) mDefaultText = mLabel.text;
            }
            if (mLabel == null) return;
            mLabel.text = mText.Length > 0 ? mText : mDefaultText;
            if (mText.Length > 0) mLabel.color = activeColor;
        }
    }
}
