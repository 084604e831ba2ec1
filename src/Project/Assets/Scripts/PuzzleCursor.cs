using UnityEngine;

/// <summary>
/// Attaching this script to a sprite will make it follow the mouse cursor. It's useful as a visual cursor.
/// It works with either a NGUI GUI or with a 3D world scene. World scene requires colliders.
/// </summary>

[RequireComponent(typeof(UISprite))]
public class PuzzleCursor : MonoBehaviour
{
    /// Currently active instance
    static public PuzzleCursor mInstance;

    /// The camera used to draw this cursor. If the mouse begins to float off, make sure the camera's
    /// culling mask includes the layer that the cursor sprite is on.
    public Camera uiCamera;

    Transform mTrans;
    UISprite mSprite;
    UISlider mSlider;
    UIAtlas mAtlas;
    string mSpriteName;
    float mNewTime = 0;     //当前应该累计的时间
    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    void Start()
    {
        mTrans = transform.parent;
        mSprite = GetComponentInChildren<UISprite>();
        mSlider = mTrans.gameObject.FindChild("Slider").GetComponent<UISlider>();
        
        mAtlas = mSprite.atlas;
        mSpriteName = mSprite.spriteName;
        mSprite.depth = 100;
        
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        mSlider.gameObject.SetActiveRecursively(false);
    }

    public delegate void mEvent();
    public static event  mEvent mTimeOver;

    void Update()
    {
        if (mSprite.atlas != null)
        {
            Vector3 pos = Input.mousePosition;
            while (true)
            {
                if (pos == Input.mousePosition)
                    break;
                else
                    pos = Input.mousePosition;
            }
            
            // Since the screen can be of different than expected size, we want to convert
            // mouse coordinates to view space, then convert that to world position.
            if (uiCamera != null)
            {
                pos.x = Mathf.Clamp01(pos.x / Screen.width);
                pos.y = Mathf.Clamp01(pos.y / Screen.height);

                mTrans.position = uiCamera.ViewportToWorldPoint(pos);

                // For pixel-perfect results
                if (uiCamera.isOrthoGraphic)
                {
                    mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
                    mTrans.localPosition += new Vector3(0, 0, -1);
                }
            }
            else
            {
                // Simple calculation that assumes that the camera is of fixed size
                pos.x -= Screen.width * 0.5f;
                pos.y -= Screen.height * 0.5f;
                mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, mTrans.localScale);
            }

            if (PuzzleEleBtn.mMoveElement && mNewTime != 0 && mSlider != null && !Puzzle.Self.mbUnlimitMove)
            {
                mNewTime -= Time.deltaTime;
                mNewTime = Mathf.Max(mNewTime, 0);
                if (mNewTime < PuzzleConst.DragBarTime)
                {
                    if (!mSlider.gameObject.active)
                    {
                        mSlider.SetActiveRecursively(true);
                    }
                    mSlider.sliderValue = mNewTime / PuzzleConst.DragBarTime;
                    if (mNewTime == 0f)
                    {
                        mSlider.SetActiveRecursively(false);
                        if (mTimeOver != null)
                            mTimeOver();
                    }
                }
            }
        }
    }

    public static void Clear()
    {
        Set(mInstance.mAtlas, mInstance.mSpriteName, 0);
        mInstance.mSlider.gameObject.SetActiveRecursively(false);
    }

    public static void Set(UIAtlas atlas, string sprite, float aTime)
    {
        if (mInstance != null)
        {
            mInstance.mSprite.color = new Color(1, 1, 1, 0.7f);
            mInstance.mSprite.atlas = atlas;
            mInstance.mSprite.spriteName = sprite;
            mInstance.mSprite.MakePixelPerfect();

            mInstance.mNewTime = aTime;
            mInstance.Update();
        }
    }
}
