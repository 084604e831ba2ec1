/*
 * sRange holds a cell's column and row. PuzzleElement is the sprite for one board cell, and it
 * reads its element type live from Puzzle.Self.mElement at mRange. MoveRange moves the cell's
 * entries in mIndexMap and mElement into an empty cell. MoveCorrectPos then animates the sprite
 * toward its new position, while GoDisappear and GoScaleDisapper animate its removal and hide it.
 */
using UnityEngine;
using System.Collections;

public struct sRange
{
	public int mRow;

	public int mCol;

	public sRange(int aCol,int aRow)
	{
		mCol = aCol;
		mRow = aRow;
	}
}

public class PuzzleElement : MonoBehaviour
{
	public enum eState
	{
		Normal,
		
		Combo,

        Hited
	}

	///元素狀態.
	public eState _mState = eState.Normal;
	///元素狀態.
	public eState mState {set{_mState = value;}}
	
	///元素編號.
	public int mIndex;
	
	///彈珠位置.
	public sRange mRange;
	
	///圖檔物件.
	public UISprite mPic;
	
	///元素類型.
	public PuzzleConst.eElement mElement {
		// Read on each access, so the type follows board changes without being stored here.
		get{return Puzzle.Self.mElement[mRange.mCol,mRange.mRow];}
	}
	
	///原始大小.
	Vector3 cOrigScale = new Vector3(110,110,1);
	
	void Awake()
	{
		mPic = GetComponentInChildren<UISprite>() as UISprite;
		
		transform.parent = Puzzle.Self.mEle_Frame.gameObject.transform;
		transform.localPosition = GetRowColPos();
		transform.localScale = cOrigScale;
		transform.localEulerAngles = new Vector3(0,0,0);
		
		mState = eState.Normal;
	}
	
	public void UpdateCursor()
	{
	}
	
	///移動後校正.
	public IEnumerator MoveCorrectPos(float aTime)
	{	
		Vector3 aDestPos = GetRowColPos();
		
		if(aDestPos == transform.localPosition)
			yield break;
		
		foreach(Vector3 aPos in FunMono.Line(transform.localPosition,aDestPos,aTime))
		{
			transform.localPosition = aPos;
			
			yield return true;
		}
	}
	
	public IEnumerator MoveCorrectPos_SemiCircle(float aTime)
	{	
		Vector3 aDestPos = GetRowColPos();
		
		if(aDestPos == transform.localPosition)
			yield break;
		
		foreach(Vector3 aPos in FunMono.SemiCircle(transform.localPosition,aDestPos,aTime))
		{
			transform.localPosition = aPos;
			
			yield return true;
		}
	}
	
	
	///消除淡出效果.
	public IEnumerator GoScaleDisapper()
	{
		// aMul = 1/sin 45° ≈ 1.414, so a sequence value of sin 45° gives exactly cOrigScale.
		float aMul = 1.0f / Mathf.Sin(45*Mathf.Deg2Rad);
		Vector3 aOrigScale = cOrigScale*aMul;
		
		foreach(float aScl in FunMono.Sin(45,180,PuzzleConst.ElementDisappearTime))
		{
			transform.localScale = aOrigScale*aScl;
		
			yield return true;
		}
		
		// Snaps to the current cell and restores the scale before hiding, which leaves the element
		// ready for reuse.
		UpdatePos();
	
		transform.localScale = cOrigScale;
	
		mState = eState.Normal;
		
		///消除圖片.
		mPic.enabled = false;
		
		yield return false;
	}
	
	///消除淡出效果.
	public IEnumerator GoDisappear()
	{
		mState = eState.Combo;
		
		// Integer alpha falls from 255 to 0 and is divided by 255 to get the 0–1 range that
		// mPic.alpha uses.
		foreach(int aAlpha in FunMono.Line(255,0,PuzzleConst.ElementDisappearTime))
		{
			mPic.alpha= (float)aAlpha/255;
			
			yield return true;
		}
		
		UpdatePos();

		mPic.color = new Color(1,1,1,1);

		mState = eState.Normal;
		
		///消除圖片.
		mPic.enabled = false;
		
		yield return false;
	}
	
	///行列交換.
	public bool MoveRange(int aCol,int aRow)
	{
		// The target must hold 255, the empty marker; otherwise nothing changes. Moving (2,7) to
		// (2,9) copies both entries to [2,9], empties [2,7] and sets mRange to (2,9), leaving the
		// transform unchanged until UpdatePos or MoveCorrectPos runs.
		if(Puzzle.Self.mIndexMap[aCol,aRow] != 255)
			return false;

		///交換索引值.
		Puzzle.Self.mIndexMap[aCol,aRow] = Puzzle.Self.mIndexMap[mRange.mCol,mRange.mRow];
		
		///交換元素.
		Puzzle.Self.mElement[aCol,aRow] = Puzzle.Self.mElement[mRange.mCol,mRange.mRow];
		
		///設為預設.
		Puzzle.Self.mIndexMap[mRange.mCol,mRange.mRow] = 255;

		///設為無.
		Puzzle.Self.mElement[mRange.mCol,mRange.mRow] = PuzzleConst.eElement.None;

		mRange.mCol = aCol;

		mRange.mRow = aRow;

		return true;
	}
	
	///更新元素位置.
	public void UpdatePos()
	{
		transform.localPosition = GetRowColPos();
	}
	
	///更新元素呈現圖.
	public void UpdateElement()
	{		
		// A None cell hides the sprite, but spriteName is still set from EleName at None's index.
		mPic.enabled = (mElement != PuzzleConst.eElement.None);
		mPic.spriteName = PuzzleConst.EleName[(int)mElement];
	}
	
	///得到行列的實際位置.
	Vector3 GetRowColPos()
	{		
		// Same layout as the buttons' positions, but with z at -0.5 rather than 0.
		Vector3 aV3 = PuzzleConst.OrigPos + new Vector3(PuzzleConst.RowLen*mRange.mCol,-PuzzleConst.ColLen*(mRange.mRow-5),-0.5f);
	
		return aV3;	
	}
}
