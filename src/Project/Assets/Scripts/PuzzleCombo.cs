/*
 * Drives a combo-count label: the count setter rewrites the label text, and while the label is
 * enabled a color loop cycles it through PuzzleConst.EleColor every 0.05 seconds. The other
 * coroutines pop the label in by scale, lock it to one element's color, or pulse it smaller and
 * hide it. The color loop is started and stopped by name, so the named StopCoroutine calls can end
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleCombo:MonoBehaviour
{
    byte _mComboCnt; 
    public byte mComboCnt
    {
        get { return _mComboCnt; }
        // The label text is rewritten on every assignment, even when the value is unchanged.
        set { _mComboCnt = value; mComboLabel.text = "攻" + _mComboCnt; }
    }

    int mColorCount;
    
    public PuzzleConst.eElement mElement;

    UILabel mComboLabel;

    void Awake()
    {
        mComboLabel = GetComponent<UILabel>();
        mColorCount = 0;
        transform.localScale = PuzzleConst.OrigComboScale;
        StartCoroutine("ChangeColor");
    }
    void OnEnable()
    {
        // When the object starts active, OnEnable runs right after Awake, so stopping first keeps
        // only one color loop running.
        StopCoroutine("ChangeColor");
        StartCoroutine("ChangeColor");
        mComboLabel.color = Color.white;
    }
    void OnDisable()
    {
        StopCoroutine("ChangeColor");
    }

    public IEnumerator ChangeColor()
    {
        while (true)
        {
            mColorCount++;
            // The index is incremented before use, so with six colors the first pass shows indices
            // 1 to 5, then 0.
            if (mColorCount >= PuzzleConst.EleColor.Length)
                mColorCount = 0;
            mComboLabel.color = PuzzleConst.EleColor[mColorCount];
            
            yield return new WaitForSeconds(0.05f);
        }
    }

    #region 显示/消失
    public IEnumerator GoAppear()
    {
        gameObject.SetActive(true);

        // Scale is stepped once per frame from twice to 1.5 times the original size over
        // AtkLightTime.
        foreach (Vector3 aScale in FunMono.Line(PuzzleConst.OrigComboScale*2, PuzzleConst.OrigComboScale*1.5f, PuzzleConst.AtkLightTime))
        {
            transform.localScale = aScale;
            yield return true;
        }
    }



    public IEnumerator GoAppear(PuzzleConst.eElement aEle)
    {
        gameObject.SetActive(true);

        StopCoroutine("ChangeColor");
        // The element's enum value is used directly as an index, so it must fall within EleColor.
        mComboLabel.color = PuzzleConst.EleColor[(byte)aEle];
        mElement = aEle;
        yield break;
    }
    /// <summary>
    /// 隐藏连击数的UILabel
    /// </summary>
    public IEnumerator GoDisappear()
    {
        StopCoroutine("ChangeColor");

        float aTime = 0;                                    //计时
        Vector3 aScaleV = transform.localScale;     //这个值为combo数字的 size
        float aAlphaV = 1/PuzzleConst.ComboDisappearTime;   //没有使用
        float aNewAlpha = 1;                                //没有使用
        yield return null;
        // Three 0.1-second tweens shrink the label to half, restore it and shrink it again, and
        // the object is hidden about 0.3 seconds later.
        TweenScale.Begin(mComboLabel.gameObject, 0.1f, aScaleV/2);  
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(mComboLabel.gameObject, 0.1f, aScaleV);
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(mComboLabel.gameObject, 0.1f, aScaleV/2);
        
        yield return new WaitForSeconds(0.1f);
        mElement = PuzzleConst.eElement.None;

        gameObject.SetActive(false);
    }
    #endregion

    void Update()
    {
    }
}
