/*
 * Shows a floating damage or heal number on a UILabel. Awake caches the label and hides the
 * object. Each PlayHitNum run sets the start position, shows the object and counts the text from a
 * first value to a final one while the label drifts and rescales over the given time, then holds
 * the final value for one second and hides it again. The mElement setter only recolours the label
 * from PuzzleConst.EleColor, indexed by the element's integer value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleHitNum : MonoBehaviour
{
    PuzzleConst.eElement _mElement;
    public PuzzleConst.eElement mElement
    {
        get
        {
            return _mElement;
        }
        set
        {
            _mElement = value;
            mLabel.color = PuzzleConst.EleColor[(int)value];
        }
    }

    UILabel mLabel;

    /// <summary>
    /// Scales for the three relations: index 1 is the start scale of every run and the end scale
    /// for neutral hits, index 2 the end scale for Generation and index 0 for Inhibition.
    /// </summary>
    Vector3[] mHitScale = new Vector3[] {new Vector3(0.05f, 0.05f, 0f), new Vector3(0.08f, 0.08f, 0f), new Vector3(0.12f, 0.12f, 0f)};

    void Awake()
    {
        gameObject.name = this.GetType().ToString();
        mLabel = gameObject.GetComponent<UILabel>();
        this.SetActiveRecursively(false);
    }

    
	public IEnumerator PlayHitNum(Vector3 aVelocity, Vector3 aSour, int aFirstNum, int aFinalNum, ePuzzleEleRelation aRelation, float aTime, PuzzleConst.eElement iElement = PuzzleConst.eElement.DispelFlag)
	{
	    if (iElement != PuzzleConst.eElement.DispelFlag)
	    {
			mLabel.color = PuzzleConst.EleColor[(int)iElement];
	    }
	    // The velocity's length becomes the starting speed, which aVdV lowers linearly to zero by
	    // aTime; the normalized vector keeps only the direction, with its y flipped for
	    // Inhibition.
	    float aVd = Vector3.Distance(aVelocity, Vector3.zero);
		aVelocity.Normalize();
		if (aRelation == ePuzzleEleRelation.Inhibition)
		{
			aVelocity = new Vector3(aVelocity.x, -aVelocity.y, aVelocity.z);
		}
		
		//初速度是前进速度，沿法线方向
		float aVdV = (0 - aVd) / aTime;
		//起始数字初速度
		float aNumV = (aFinalNum - aFirstNum) / aTime;
		
		//初始化各个值
		float aTimeCnt = 0;
		float aNewNum = aFirstNum;
		transform.localPosition = aSour;
        Transform aParent = transform.parent;
        // With no parent, localScale is the world scale, and re-parenting keeps that world scale,
        // so the mHitScale values hold whatever the parent's scale is.
        transform.parent = null;
		transform.localScale = mHitScale[1];
        transform.parent = aParent;
		Vector3 aDestScale = mHitScale[1];
		switch (aRelation)
		{
		case ePuzzleEleRelation.Generation:
			aDestScale = mHitScale[2];
			break;
		case ePuzzleEleRelation.Inhibition:
			aDestScale = mHitScale[0];
			break;
		default:
			aDestScale = mHitScale[1];
			break;
		}
		
		// Example: a Generation hit over 0.5 s grows from 0.08 to 0.12, a rate of 0.08 per second
		// on x and y.
		Vector3 aScaleV = (aDestScale - mHitScale[1]) / aTime;
		
        mLabel.text = Mathf.FloorToInt(aNewNum).ToString();
		
		this.SetActiveRecursively(true);
		yield return false;
			
		while ( aTimeCnt < aTime )
		{
			aTimeCnt += Time.deltaTime;
			aVd += aVdV * Time.deltaTime;
			aNewNum += aNumV * Time.deltaTime;
			
			mLabel.text = Mathf.FloorToInt(aNewNum).ToString();
			
			transform.parent = null;
			transform.localScale += aScaleV * Time.deltaTime;;
			transform.parent = aParent;
			
			transform.localPosition += aVelocity * aVd * Time.deltaTime;
			
			yield return false;
		}
		
		// The per-frame sums can overshoot or stop short of their targets, so the scale and the
		// text are set exactly here.
		transform.parent = null;
		transform.localScale = aDestScale;
		transform.parent = aParent;
		mLabel.text = aFinalNum.ToString();
		
        yield return new WaitForSeconds(1);

		this.SetActiveRecursively(false);
	}

    void Update()
    {

    }
}
