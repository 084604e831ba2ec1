/*
 * Wraps one GameObject so UI code can find children by path, wire click and press callbacks,
 * toggle visibility, play animations, parent itself under another actor's child, and destroy it.
 * OnUIClick and OnUIPress reuse or add a TUIClick or TUIPress component on the found child and
 * store the callback and its argument there. That component then forwards the later OnClick or
 * OnPress message to the stored callback.
 */
using UnityEngine;

/// <summary>
/// 介面或物件的外殼：包住一個 GameObject，提供找子物件、按鈕事件、顯示隱藏、掛接與釋放
/// </summary>
public class TActor
{
    /// <summary>
    /// Set by the constructor and cleared by Free. Every member except Free dereferences it, so
    /// after Free they throw NullReferenceException.
    /// </summary>
    public GameObject m_GameObject;     // 包住的物件

    public TActor(GameObject iObj)
    {
        m_GameObject = iObj;
    }

    public Transform Transform
    {
        get { return m_GameObject.transform; }
    }

    /// <summary>相對於父物件的位置</summary>
    public Vector3 RelativeLocation
    {
        get { return m_GameObject.transform.localPosition; }
        set { m_GameObject.transform.localPosition = value; }
    }

    public Vector3 Scale
    {
        get { return m_GameObject.transform.localScale; }
        set { m_GameObject.transform.localScale = value; }
    }

    /// <summary>true 隱藏，false 顯示</summary>
    public bool bHidden
    {
        // Reads activeSelf, the object's own flag. A child under an inactive parent still reports
        // false (shown) even though it is not visible.
        get { return !m_GameObject.activeSelf; }
        set { m_GameObject.SetActive(!value); }
    }

    /// <summary>以 "a/b/c" 路徑找子物件，找不到為 null</summary>
    public GameObject FindChild(string iPath)
    {
        // The path is relative to this object and matched one name per level. For example,
        // "Panel/Button" finds child Button under child Panel; if any step is missing the result
        // is null.
        Transform aTrans = m_GameObject.transform.FindChild(iPath);
        return aTrans == null ? null : aTrans.gameObject;
    }

    /// <summary>點擊 iPath 的物件時呼叫 iEvent(iObject)</summary>
    public GameObject OnUIClick(string iPath, OnUIButtonEvent iEvent, object iObject = null)
    {
        GameObject aObj = FindChild(iPath);
        if (aObj == null)
        {
            Debug.LogWarning("OnUIClick Not Find : " + iPath);
            return null;
        }
        // Reusing an existing component means a second call on the same path replaces the earlier
        // callback and argument instead of adding a second listener.
        TUIClick aClick = aObj.GetComponent<TUIClick>();
        if (aClick == null)
            aClick = aObj.AddComponent<TUIClick>();
        aClick.mEvent = iEvent;
        aClick.mObject = iObject;
        return aObj;
    }

    /// <summary>按下與放開 iPath 的物件時呼叫 iEvent(是否按下, iObject)</summary>
    public void OnUIPress(string iPath, OnUIPressEvent iEvent, object iObject)
    {
        GameObject aObj = FindChild(iPath);
        if (aObj == null)
        {
            Debug.LogWarning("OnUIPress Not Find : " + iPath);
            return;
        }
        // Same get-or-add as OnUIClick, so a later call replaces the handler and argument.
        TUIPress aPress = aObj.GetComponent<TUIPress>();
        if (aPress == null)
            aPress = aObj.AddComponent<TUIPress>();
        aPress.mEvent = iEvent;
        aPress.mObject = iObject;
    }

    /// <summary>播放動畫，ibLoop 是否循環</summary>
    public void PlayAnimation(string iName, bool ibLoop)
    {
        // Searches this object first, then its children, and uses only the first Animation found.
        // Nothing happens if there is none.
        Animation aAnim = m_GameObject.GetComponentInChildren<Animation>();
        if (aAnim == null)
            return;
        aAnim.wrapMode = ibLoop ? WrapMode.Loop : WrapMode.Once;
        aAnim.Play(iName);
    }

    /// <summary>掛到 iActor 名為 iBone 的子物件底下，保持原本的區域位置與大小</summary>
    public bool AttachToBone(TActor iActor, string iBone)
    {
        GameObject aBone = iActor.FindChild(iBone);
        // Returns false without moving anything when the bone path is not found under iActor.
        if (aBone == null)
            return false;
        aBone.AddChild(m_GameObject);
        return true;
    }

    public void Free()
    {
        // Object.Destroy takes effect at the end of the frame. Clearing the field afterwards makes
        // a second Free do nothing.
        if (m_GameObject != null)
            Object.Destroy(m_GameObject);
        m_GameObject = null;
    }
}

/// <summary>TActor.OnUIClick 掛上的元件：收 NGUI 的 OnClick</summary>
public class TUIClick : MonoBehaviour
{
    public OnUIButtonEvent mEvent;
    public object mObject;

    void OnClick()
    {
        // A component whose handler is null ignores clicks.
        if (mEvent != null)
            mEvent(mObject);
    }
}

/// <summary>TActor.OnUIPress 掛上的元件：收 NGUI 的 OnPress</summary>
public class TUIPress : MonoBehaviour
{
    public OnUIPressEvent mEvent;
    public object mObject;

    void OnPress(bool iPress)
    {
        if (mEvent != null)
            mEvent(iPress, mObject);
    }
}
