// Stand-in of NGUI 2.x panels and scrolling (UIPanel, UIDrawCall.Clipping, UIDraggablePanel, UIDragPanelContents)
// and UISlider: they hold their values; nothing is drawn or clipped. A drag (OnDrag) moves the draggable panel.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip }
}

public class UIPanel : MonoBehaviour
{
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector4 clipRange { get; set; }

    // NGUI rebuilds the panel's draw calls; nothing is drawn here.
    public void Refresh() { }
}

public class UIDraggablePanel : IgnoreTimeScale
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public Vector3 scale = Vector3.one;
    public bool restrictWithinPanel = true;
    public float momentumAmount = 35f;

    void OnDrag(Vector2 iDelta) { Drag(iDelta); }

    // As NGUI's MoveRelative: the panel moves by the delta times scale, its clip range the other way.
    internal void Drag(Vector2 iDelta)
    {
        Vector3 aMove = new Vector3(iDelta.x * scale.x, iDelta.y * scale.y, 0f);
        transform.localPosition += aMove;
        UIPanel aPanel = GetComponent<UIPanel>();
        Vector4 aClip = aPanel.clipRange;
        aClip.x -= aMove.x;
        aClip.y -= aMove.y;
        aPanel.clipRange = aClip;
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void OnDrag(Vector2 iDelta) { if (enabled && draggablePanel != null) draggablePanel.Drag(iDelta); }
}

public class UISlider : IgnoreTimeScale
{
    float mValue = 1f;

    public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
