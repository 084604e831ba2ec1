/*
 * Blends a color and a local position together as one tween: each update lerps from_C toward to_C
 * into whatever UIWidget, renderer material or Light Awake found, and moves the transform from
 * from_P to to_P. The static Begin helpers configure TweenColor or TweenPosition components rather
 * than this one.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/TweenColorAndPosition")]
public class TweenColorAndPosition : UITweener
{
    public Color from_C             = Color.white;
    public Color to_C               = Color.white;

    public Vector3 from_P;
    public Vector3 to_P;

    Transform mTrans;
    UIWidget mWidget;
    Material mMat;
    Light mLight;
	
	/// <summary>
	/// Tween's current color.
	/// </summary>

	public Color color
	{
		get
		{
			// Reads in priority order (widget, then light, then material) and falls back to black
			// when Awake found none.
			if (mWidget != null) return mWidget.color;
			if (mLight != null) return mLight.color;
			if (mMat != null) return mMat.color;
			return Color.black;
		}
		set
		{
			if (mWidget != null) mWidget.color = value;
			if (mMat != null) mMat.color = value;
			if (mLight != null)
			{
				mLight.color = value;
				// A Light is switched off when its summed channels are 0.01 or less, so tweening
				// to black (0,0,0) disables it.
				mLight.enabled = (value.r + value.g + value.b) > 0.01f;
			}
		}
	}	

	void Awake ()
	{
        mWidget = GetComponentInChildren<UIWidget>();
        Renderer ren = renderer;
        if(ren != null)
		mMat = ren.material;
		
		mLight = light;
	}
	
	//	覆寫OnUpdate方法
    protected override void OnUpdate(float factor, bool isFinished)
    {
        color      = Color.Lerp(from_C , to_C , factor);
        // With factor 0.25 the position is 0.75·from_P + 0.25·to_P.
        cachedTransform.localPosition   = from_P * (1f - factor) + to_P * factor;
    }

    static public TweenColor Begin (GameObject go, float duration, Color color)
    {
	    TweenColor comp = Begin<TweenColor>(go, duration);
	    comp.from = comp.color;
	    comp.to = color;

	    // A zero or negative duration jumps straight to the end value and disables the component.
	    if (duration <= 0f)
	    {
		    comp.Sample(1f, true);
		    comp.enabled = false;
	    }
	    return comp;
    }
	
	

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	
	/// <summary>
	/// Tween's current position.
	/// </summary>

	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	
	//	用來與哪個物件的什麼東西做動畫，參數分別是目標物件、動畫時間、動畫位置
    static public TweenPosition Begin (GameObject go, float duration, Vector3 pos)
    {
	    TweenPosition comp = Begin<TweenPosition>(go, duration);
	    comp.from = comp.position;
	    comp.to = pos;

	    if (duration <= 0f)
	    {
		    comp.Sample(1f, true);
		    comp.enabled = false;
	    }
	    return comp;
    }
	
}
