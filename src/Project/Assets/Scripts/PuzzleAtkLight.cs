/*
 * Moves a short-lived attack-light effect: setting mElement swaps in the matching effect child,
 * and either coroutine carries the object along a sine arc or a Bezier path at depth mJumpZ. Awake
 * hides the object, and each coroutine shows it at the start and hides it at the end, so it is
 * only seen during a move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleAtkLight:MonoBehaviour
{
    public Vector3 mLastVelocity;

    public float mJumpZ = -10;

    UIFilledSprite mSprite;
    GameObject mLightObj;

    PuzzleConst.eElement _mElement;
    public PuzzleConst.eElement mElement
    {
        get { return _mElement; }
        // Any current effect child is destroyed first. Only values above zero then instantiate
        // mAtkLightBalls[value] as a child at local origin and unit scale, so None leaves no
        // effect.
        set 
        { 
            _mElement = value;
            if (mLightObj != null)
            {
                DestroyObject(mLightObj);
                mLightObj = null;
            }
            if(value > 0)
            {
                //把动作对应的珠子特效设置到这个obj上
                mLightObj = Instantiate(Puzzle.Self.mAtkLightBalls[(byte)value]) as GameObject;
                mLightObj.transform.parent = transform;
                mLightObj.transform.localPosition = Vector3.zero;
                mLightObj.transform.localScale = Vector3.one;
                mLightObj.SetActive(true);
            }
        }
    }

    void Awake()
    {
        this.SetActiveRecursively(false);
    }

    public IEnumerator DoJumpMove(Vector3 aSour, Vector3 aDest, float aTime)
    {
        this.SetActiveRecursively(true);

        aDest = new Vector3(aDest.x, aDest.y, mJumpZ);
        aSour = new Vector3(aSour.x, aSour.y, mJumpZ);

        Vector3 aVelocity = (aDest - aSour) / aTime;

        float aAddTime = 0;
        // Arc height is half the vertical distance but at least 0.2. Going from y 0 to y 100 in
        // 0.35 s moves about 285.7 per second and peaks 50 off the line at half time, where the
        // sine is 1.
        float aHigh = Mathf.Max(Mathf.Abs(aDest.y - aSour.y) / 2, 0.2f);        //跳跃的高度

        Vector3 aOrigRunPos = aSour;
        gameObject.transform.localPosition = aOrigRunPos;

        yield return false;

        while (aAddTime < aTime)
        {
            aAddTime += Time.deltaTime;
            aOrigRunPos += aVelocity * Time.deltaTime;
            
            if (aVelocity.y >= 0)
                gameObject.transform.localPosition = aOrigRunPos + new Vector3(0, Mathf.Sin(Mathf.PI * aAddTime / aTime) * aHigh, 0);
            else
                gameObject.transform.localPosition = aOrigRunPos - new Vector3(0, Mathf.Sin(Mathf.PI * aAddTime / aTime) * aHigh, 0);
            yield return false;
        }

        gameObject.transform.localPosition = aDest;

        this.SetActiveRecursively(false);
    }

    public IEnumerator DoBezierMove(Vector3 aSour, Vector3 aDest, float aTime)
    {
        this.SetActiveRecursively(true);

        Vector3 aOrigRunPos = new Vector3(aSour.x, aSour.y, mJumpZ);
        aDest = new Vector3(aDest.x, aDest.y, mJumpZ);
        // The control point uses the source x and the higher of the two y values.
        Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), mJumpZ);

        IEnumerable aLine = FunMono.Bezier(aOrigRunPos, aCurvePos, aDest, aTime);
        foreach (Vector3 aPos in aLine)
        {
            gameObject.transform.localPosition = aPos;
            yield return true;
        }

        //计算速度,以为下面的贝塞尔曲线效果后面的速度影响较大
        mLastVelocity = Extension.QuBezier(aOrigRunPos, aDest, aCurvePos, 0.8f);
        mLastVelocity = aDest - mLastVelocity;

        this.SetActiveRecursively(false);
    }

    void Update()
    {
    }
}
