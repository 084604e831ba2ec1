/*
 * Moves an attack-light object between two points as a coroutine-driven animation, keeping it
 * hidden except while a move runs. Setting mElement swaps the child effect for a new instance from
 * PuzzlePvP.mAtkLightBalls, indexed by the element value. DoJumpMove and DoBezierMove each show
 * the object, set z to mJumpZ on both ends, step once per frame, and then hide it again.
 */
using UnityEngine;
using System.Collections;

public class PvPAtkLight : MonoBehaviour {
	public Vector3 mLastVelocity;
	private UIFilledSprite mSprite;
	private PuzzleConst.eElement _mElement;
	public float mJumpZ = -10f;
	private GameObject mLightObj;
	//-----------
	//Properties|
	//-----------
	public PuzzleConst.eElement mElement {
		get {
			return _mElement;
		}
		set {
			_mElement = value;
			// The old effect is destroyed first, so at most one effect child exists; a value of 0
			// or less leaves none.
			if(mLightObj != null) {
				DestroyObject(mLightObj);
				mLightObj = null;
			} 
			if (value >0) {
				mLightObj = Instantiate(PuzzlePvP.mAtkLightBalls[(int)value]) as GameObject;
				mLightObj.transform.parent = transform;
				mLightObj.transform.localPosition = Vector3.zero;
				mLightObj.transform.localScale =  Vector3.one;
				mLightObj.SetActive(true);								
			}		
		}
	}
	//-------
	//Events|
	//-------
	void Awake(){
		this.SetActiveRecursively(false);
	}
	public IEnumerator DoJumpMove(Vector3 aSour, Vector3 aDest, float aTime) {
		this.SetActiveRecursively(true);
		aDest = new Vector3(aDest.x, aDest.y, mJumpZ);
		aSour = new Vector3(aSour.x, aSour.y, mJumpZ);				
		Vector3 aVelocity = (aDest - aSour) / aTime;	
		float aAddTime = 0;
		// Arc height is half the vertical distance, at least 0.2. For example, going from y 0 to y
		// 1 gives 0.5, reached at half of aTime.
		float aHigh = Mathf.Max(Mathf.Abs(aDest.y - aSour.y) / 2, 0.2f);
		Vector3 aOrigRunPos = aSour;
		gameObject.transform.localPosition = aOrigRunPos;
		// The start position is shown for one frame before any movement.
		yield return false;
		while(aAddTime < aTime) {
			aAddTime += Time.deltaTime;
			aOrigRunPos += aVelocity * Time.deltaTime;
			// The arc bulges upward when moving up or level, and downward when moving down.
			if(aVelocity.y >= 0) {
				gameObject.transform.localPosition = aOrigRunPos + new Vector3(0, Mathf.Sin(Mathf.PI * aAddTime / aTime) * aHigh, 0);
			} else {
				gameObject.transform.localPosition = aOrigRunPos - new Vector3(0, Mathf.Sin(Mathf.PI * aAddTime / aTime) * aHigh, 0);
			}
			yield return false;
		}	
		// Snaps to the exact target, because the frame steps can overshoot.
		gameObject.transform.localPosition = aDest;
		this.SetActiveRecursively(false);
	}
	public IEnumerator DoBezierMove(Vector3 aSour, Vector3 aDest, float aTime) {
		this.SetActiveRecursively(true);
		Vector3 aOrigRunPos = new Vector3(aSour.x, aSour.y, mJumpZ);
		aDest = new Vector3(aDest.x, aDest.y, mJumpZ);
		Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), mJumpZ);				
		foreach(Vector3 aPos in FunMono.Bezier(aOrigRunPos, aCurvePos, aDest, aTime)) {
			gameObject.transform.localPosition = aPos;
			yield return true;
		}
		// mLastVelocity becomes aDest minus the QuBezier point at 0.8, giving the direction of the
		// final stretch.
		mLastVelocity = Extension.QuBezier(aOrigRunPos, aDest, aCurvePos, 0.8f);
		mLastVelocity = aDest - mLastVelocity;
		this.SetActiveRecursively(false);
	}
	void Update () {
	
	}
}
