/*
 * Drives a scroll list built on a draggable panel: it hides items outside the clipped view, moves
 * a scrollbar thumb along with the panel, and slides items in or out with staggered tweens.
 * AutoSet must run before dragging, because it records the panel's clip range and start position
 * and computes the limits, thumb size and thumb origin that Update and RangeShow read. Update pins
 * the thumb at either limit and otherwise calls RangeShow. FlyIn and FlyOut disable the panel
 * while they place items, and they set the scrollbar's visibility.
 */
using UnityEngine;

/// <summary>
/// 拖曳推拉條UI
/// </summary>
public class MDragUI : MonoBehaviour
{
    public UIDragPanelContents[]    mDragContentAy;
    public UIDraggablePanel         mDragPanel;
    /// <summary>
    /// Panel y at the top of the list; AutoSet sets it to the panel's starting y.
    /// </summary>
    public float                    mUpLimit;
    /// <summary>
    /// Panel y at the bottom of the list: mUpLimit plus mSpacing for each item beyond the visible
    /// page.
    /// </summary>
    public float                    mDownLimit;
    /// <summary>
    /// Height of one item in panel units; dividing the panel y by it gives the number of items
    /// scrolled.
    /// </summary>
    public float                    mSpacing;
    public int                      mPageCount;     //可視的Prefab組數

    /// <summary>
    /// Thumb y when the panel sits at y 0, centred in the track.
    /// </summary>
    private float       mScrollPosY;
    /// <summary>
    /// Thumb height per item: the clip height divided by the item count.
    /// </summary>
    private float       mScaleY;
    private float       mPanelWidth;

    public UISlicedSprite       mScrollPic;
    public UISlicedSprite       mScrollBg;
    private float               mScrollBgPosY;

    /// <summary>
    /// Clip range and local position captured on the first AutoSet and restored on every later
    /// call.
    /// </summary>
    private Vector4             mDragPanelRang;
    private Vector3             mDragPanelLoc;
    private bool                mIsFirstInit = true;
    Rect                        mLimitArea = new Rect(-1, -1, 8, 2);


    public UISlicedSprite background
    {
        get { return mScrollBg; }
        set
        {
            if (mScrollBg != value)
            {
                mScrollBg = value;
            }
        }
    }
    public UISlicedSprite foreground
    {
        get { return mScrollPic; }
        set
        {
            if (mScrollPic != value)
            {
                mScrollPic = value;
            }
        }
    }

    public void Update()
    {
        if (mDragPanel == null)
        {
            return;
        }
        // Past the top limit (y below mUpLimit) or the bottom limit, the thumb is pinned to that
        // limit's position and item visibility is not refreshed.
        if ( mDragPanel.transform.localPosition.y < mUpLimit )
        {
            if (mScrollPic != null && mScrollPic.enabled)
            {
                mScrollPic.cachedTransform.localPosition = new Vector3(
                    mPanelWidth / 2 - 20,
                    mScrollPosY - mUpLimit / mSpacing * mScaleY, 0);
            }
            return;
        }
        if (mDragPanel.transform.localPosition.y > mDownLimit)
        {
            if (mScrollPic != null && mScrollPic.enabled)
            {
                mScrollPic.cachedTransform.localPosition = new Vector3(
                    mPanelWidth / 2 - 20,
                    mScrollPosY - mDownLimit / mSpacing * mScaleY, 0);
            }
            return;
        }
        RangeShow();
    }

    public void AutoSet()
    {

        if (mIsFirstInit)
        {
            mDragPanelRang     = mDragPanel.GetComponent<UIPanel>().clipRange;
            mDragPanelLoc      = mDragPanel.GetComponent<UIPanel>().transform.localPosition;
            mIsFirstInit       = false;
            mLimitArea         = new Rect(-1, -1.16f, 4, 1.38f);
        }

        mDragPanel.LocalPostion(mDragPanelLoc);
        mDragPanel.GetComponent<UIPanel>().clipRange = mDragPanelRang ;

        //上下邊界設定
        mUpLimit            = mDragPanel.transform.localPosition.y;
        if (mDragContentAy != null)
        {
            // Example: a top of 0, spacing of 100, 10 items and 4 visible give a bottom limit of
            // 600.
            mDownLimit = mUpLimit + mSpacing * (mDragContentAy.Length - mPageCount);
        }

        //捲軸外框
        if (mScrollBg != null)
        {
            mScrollBg.transform.localScale = new Vector3(14,
                mDragPanel.GetComponent<UIPanel>().clipRange.w, 0);
        }

        //捲軸內框
        if (mDragPanel != null)
        {
            mPanelWidth = mDragPanel.GetComponent<UIPanel>().clipRange.z;

            // The thumb is sized only when there are more items than fit on one page. Example: a
            // clip height of 400 and 10 items give an mScaleY of 40 and a thumb 160 high, and
            // mScrollPosY sits (400 - 160) / 2 = 120 above the track base.
            if (mDragContentAy.Length > mPageCount)
            {
                mScaleY = mDragPanel.GetComponent<UIPanel>().clipRange.w / mDragContentAy.Length;
                mScrollBgPosY = mDragPanel.GetComponent<UIPanel>().transform.localPosition.y
                    + mDragPanel.GetComponent<UIPanel>().clipRange.y;
                mScrollPosY = mScrollBgPosY
                    + (mDragPanel.GetComponent<UIPanel>().clipRange.w - mScaleY * mPageCount) / 2;

                if (mScrollPic != null)
                {
                    mScrollPic.transform.localScale = new Vector3(14,
                        mScaleY * mPageCount, 0);
                    mScrollPic.transform.localPosition = new Vector3(
                        mPanelWidth / 2 - 20,
                        mScrollPosY, 0);
                }
                if (mScrollBg != null)
                {
                    mScrollBg.transform.localPosition = new Vector3(
                        mPanelWidth / 2 - 20,
                        mScrollBgPosY, 0);
                }
            }
        }
    }

    /// <summary>
    /// Shows item i while the panel y is below (i + 1) * mSpacing and the panel y plus the clip
    /// height exceeds the item's absolute y; otherwise it hides the item. With a spacing of 100 and
    /// a panel y of 250, items 0 and 1 are hidden. activeSelf is changed only when the state
    /// differs.
    /// </summary>
    void RangeShow()
    {
        if (mDragContentAy == null)
        {
            return;
        }

        for (int i = 0; i < mDragContentAy.Length; ++i)
        {
            if (mDragContentAy[i] == null)
            {
                continue;
            }
            //上班的應該除原點少一個Table,  判斷y是否該出現, w是否該隱藏
            if ( mDragPanel.transform.localPosition.y < (i + 1) * mSpacing &&
                mDragPanel.transform.localPosition.y + mDragPanelRang.w > System.Math.Abs(
                    mDragContentAy[i].transform.localPosition.y))
            {
                if (!mDragContentAy[i].gameObject.activeSelf)
                {
                    mDragContentAy[i].gameObject.SetActive(true);
                }
            }
            else if ( mDragPanel.transform.localPosition.y >= (i + 1) * mSpacing ||
                mDragPanel.transform.localPosition.y + mDragPanelRang.w <= System.Math.Abs(
                    mDragContentAy[i].transform.localPosition.y))
            {
                if (mDragContentAy[i].gameObject.activeSelf)
                {
                    mDragContentAy[i].gameObject.SetActive(false);
                }
            }
        }

        // The thumb moves down mScaleY for each mSpacing scrolled; a panel y of 200, a spacing of
        // 100 and an mScaleY of 40 lower it by 80.
        if (mScrollPic != null && mScrollPic.enabled)
        {
            mScrollPic.cachedTransform.localPosition = new Vector3(
                mPanelWidth / 2 - 20,
                mScrollPosY - mDragPanel.GetComponent<UIPanel>().transform.localPosition.y / mSpacing * mScaleY, 0);
        }
    }

    /// <summary>
    /// Refreshes visibility first, so only items on screen animate. Each of those is placed at
    /// iStartX and tweened to iToX.
    /// </summary>
    public void FlyIn(float iToX, float iStartX, GameObject iObj, string iFunName)
    {
        RangeShow();
        mDragPanel.enabled = false;
        int tLength = mDragContentAy.Length;
        int tPageCounter = 0 ;
        int LastPageIndex = 0;
        for (int i = 0; i < tLength; ++i)
        {
            if (mDragContentAy[i].gameObject.activeSelf)
            {
                // Colliders are turned back on so the arriving items accept input; FlyOut turns
                // them off.
                mDragContentAy[i].GetComponent<BoxCollider>().enabled = true;
                mDragContentAy[i].LocalPostion(new Vector3(iStartX,
                    mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));

                // Staggered durations: 0.3 s for the first visible item, then 0.05 s more for each
                // one after it, so 0.3, 0.35, 0.4 and so on.
                TweenPosition.Begin(mDragContentAy[i].gameObject, 0.3f + tPageCounter * 0.05f,
                    new Vector3(iToX, mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));

                TweenPosition temp = mDragContentAy[i].GetComponent<TweenPosition>();
                temp.method = UITweener.Method.EaseInOut;
                LastPageIndex = i;
                tPageCounter++;
            }
            else
            {
                // Items off screen skip the tween and jump straight to the target.
                mDragContentAy[i].LocalPostion(new Vector3(iToX,
                    mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));
            }
        }
        // The finish callback goes on the last visible item's tween, the one that ends last;
        // LastPageIndex stays 0 when no item is visible.
        TweenPosition temp1 = mDragContentAy[LastPageIndex].GetComponent<TweenPosition>();
        temp1.eventReceiver = iObj;
        temp1.callWhenFinished = iFunName;
        mDragPanel.enabled = true;

        // The scrollbar reappears only when the list is longer than one page; FlyOut hides it
        // unconditionally.
        if (mDragContentAy.Length > mPageCount)
        {
            if (mScrollPic != null)
            {
                mScrollPic.enabled = true;
            }
            if (mScrollBg != null)
            {
                mScrollBg.enabled = true;
            }
        }
    }

    /// <summary>
    /// Overload with no finish callback.
    /// </summary>
    public void FlyIn(float iToX, float iStartX)
    {
        FlyIn(iToX, iStartX, null, string.Empty);
    }

    /// <summary>
    /// Same staggered slide as FlyIn, but it uses the current visibility without calling RangeShow
    /// and disables the item colliders.
    /// </summary>
    public void FlyOut(float iToX, float iStartX, GameObject iObj, string iFunName)
    {
        mDragPanel.enabled = false;
        int tLength = mDragContentAy.Length;
        int tPageCounter = 0;
        int LastPageIndex = 0;

        for (int i = 0; i < tLength; ++i)
        {
            if (mDragContentAy[i].gameObject.activeSelf)
            {
                mDragContentAy[i].GetComponent<BoxCollider>().enabled = false;
                mDragContentAy[i].LocalPostion(new Vector3(iStartX,
                    mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));
                TweenPosition.Begin(mDragContentAy[i].gameObject, 0.3f + tPageCounter * 0.05f,
                    new Vector3(iToX, mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));
                TweenPosition temp = mDragContentAy[i].GetComponent<TweenPosition>();
                temp.method = UITweener.Method.EaseInOut;
                LastPageIndex = i;
                tPageCounter++;
            }
            else
            {
                mDragContentAy[i].LocalPostion(new Vector3(iToX,
                    mDragContentAy[i].transform.localPosition.y,
                    mDragContentAy[i].transform.localPosition.z));
            }
        }
        mDragPanel.enabled = true;
        TweenPosition temp1 = mDragContentAy[LastPageIndex].GetComponent<TweenPosition>();
        temp1.eventReceiver = iObj;
        temp1.callWhenFinished = iFunName;
        if (mScrollPic != null)
        {
            mScrollPic.enabled = false;
        }
        if (mScrollBg != null)
        {
            mScrollBg.enabled = false;
        }
    }

    public void FlyOut(float iToX, float iStartX)
    {
        FlyOut(iToX, iStartX, null, string.Empty);
    }
}
