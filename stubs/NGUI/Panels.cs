// Stand-in of NGUI 2.x panels and scrolling (UIPanel, UIDrawCall.Clipping, UIDraggablePanel, UIDragPanelContents)
// and UISlider: they hold their values; nothing is drawn or clipped.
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
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

public class UISlider : IgnoreTimeScale
{
    float mValue = 1f;

    public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
