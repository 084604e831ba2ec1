/*
 * Turns touch presses and hovers on board cells into drag moves on the shared board held by
 * Puzzle.Self. A press in WaitDrag stores the pressed button in the static mDragElement, dims its
 * sprite and enters the drag state. Each hover over another button passes the two cell ranges to
 * Puzzle.Self.AddMoveData and hands the drag to that button. A release, or TimeOver when the
 * cursor timer runs out, leaves the drag state and picks the next state. It goes back to WaitDrag
 * if nothing moved or in unlimited-move mode, restores mOldElement if a tutorial pattern is not
 * met, and otherwise moves to BeforeDetermine. The statics mDragElement and mMoveElement are
 * shared by every button, so only one drag is tracked at a time.
 */
using UnityEngine;
using BBQ;

public class PuzzleEleBtn : MonoBehaviour
{	
	///此區域的擺放资訊.
	public sRange mRange;
	
	///現正在拖曳的元素.
	static public PuzzleEleBtn mDragElement = null;

	///是否有跟其他元素交換過.
	static public bool mMoveElement = false;

	/// <summary>
	/// Parents the button to the element frame at its cell position, and subscribes TimeOver so
	/// that expiry of the cursor timer acts as a release.
	/// </summary>
	void Awake()
	{
		transform.parent = Puzzle.Self.mEle_Frame.gameObject.transform;
		transform.localPosition = GetRowColPos();
		transform.localScale = Vector3.one;
		transform.localEulerAngles = new Vector3(0,0,0);

		//於指標系統註冊功能.
		PuzzleCursor.mTimeOver += new PuzzleCursor.mEvent(TimeOver);
	}

	void OnPress(bool aPress)
	{

        // Once the player has died, both presses and releases are ignored.
        if (Puzzle.Self.mState == Puzzle.eState.PlayerDie)
            return;

        /// 拖曳前.
		if(aPress)
		{			
		    if(Puzzle.Self.mState != Puzzle.eState.WaitDrag)
                return;
					
            ///---開始拖曳--- 
			mDragElement = this;
			mMoveElement = false;
			
			// mIndexMap turns the cell into an index into mEleSprite, and that sprite is faded to
			// alpha 0.3 while it is held.
			UISprite aElePic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol,mRange.mRow]].mPic;
			aElePic.color = new Color(255,255,255,0.3f);
			Puzzle.Self.GoDropState();
        }
		///拖曳後.
		else
		{			
            if (Puzzle.Self.mState != Puzzle.eState.Drag)
                return;

            ///---放開拖曳---
			Puzzle.Self.LeaveDropState();			

			// By now mDragElement is the last button hovered, not always the one first pressed,
			// because OnTouchHover reassigns it.
			if (Puzzle.Self.mIsMoveEle)
            {
				Puzzle.Self.mLastBtn = mDragElement;
            }
			else
			{
				UISprite aElePic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mDragElement.mRange.mCol,mDragElement.mRange.mRow]].mPic;
				aElePic.color = new Color(1,1,1,1);
			}
			
			// Cleared before UpdateCursor runs, so the cursor is removed on every return path
			// below.
			mDragElement = null;
	
			//沒有拖曳任何元素.
			if(mMoveElement == false)
			{				
				Puzzle.Self.mState = Puzzle.eState.WaitDrag;
				//繼續等待.
				UpdateCursor();
				return;
			}

            //空檔模式
            if (Puzzle.Self.mbUnlimitMove)
            {
                Puzzle.Self.mState = Puzzle.eState.WaitDrag;
                UpdateCursor();

                //resume color
                for (int i = 0; i < Puzzle.Self.mEleSprite.Length; i++)
                {
                    UISprite aElePic = Puzzle.Self.mEleSprite[i].mPic;
                    aElePic.color = new Color(1, 1, 1, 1);
                }

                return;
            }


			/// 教學模式.
			if(CheckTeachElement() == false)
			{
				//重拉.
				for(int iCol=0;iCol<PuzzleConst.MaxCol;iCol++)
				{
					// Copies all MaxRow*2 rows back from the snapshot mOldElement, which undoes
					// the whole drag before the sprites are redrawn.
					for(int iRow=0;iRow<PuzzleConst.MaxRow*2;iRow++)
					{
						Puzzle.Self.mElement[iCol,iRow] = (PuzzleConst.eElement)Puzzle.Self.mOldElement[iCol,iRow];
					}
				}
				
				for(int i=0;i<Puzzle.Self.mEleSprite.Length;i++)
				{
					Puzzle.Self.mEleSprite[i].mPic.color = new Color(1,1,1,1);
					Puzzle.Self.mEleSprite[i].UpdateElement();
				}
				
				Puzzle.Self.mState = Puzzle.eState.WaitDrag;
				UpdateCursor();
				return;
			}

			// Advancing mTeachCount makes the next CheckTeachElement compare against the next
			// entry of mTeachFinishTable.
			Puzzle.Self.mTeachCount++;
			GNewPlayerTeachUI.SetNewPlayerStage();
            Puzzle.Self.mState = Puzzle.eState.BeforeDetermine;

        }		
		
		UpdateCursor();
	}
	
	/// <summary>
	/// Only checks while the tutorial is open and the teachfinish1 flag is unset; otherwise it
	/// always returns true. Table row r is compared with board row r+5, so entry [count][2][3] is
	/// checked against mElement[3,7].
	/// </summary>
	bool CheckTeachElement()
	{
		if (DefineProgram.mIsOpenTeach && GMark.Is (GGameEngine.GameMgr.mBaseType.CommonSF, GConst.E_CommonSF.eCommonSF_teachfinish1) == false)
        {
			for(int aRow=0;aRow<PuzzleConst.MaxRow;aRow++)
			{
				for(int aCol=0;aCol<PuzzleConst.MaxCol;aCol++)
				{
					if(Puzzle.mTeachFinishTable[Puzzle.Self.mTeachCount][aRow][aCol] != (byte)Puzzle.Self.mElement[aCol,aRow+5])
					{
						return false;
					}
				}
			}
		}
		
		return true;
	}

    /// <summary>
    /// Ends unlimited-move mode: it restores any held sprite, clears the cursor and forces
    /// BeforeDetermine whatever the current state.
    /// </summary>
    public static void OnUnlimitOver()
    {
        if (mDragElement != null)
        {
            UISprite aElePic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mDragElement.mRange.mCol, mDragElement.mRange.mRow]].mPic;
            aElePic.color = new Color(1, 1, 1, 1);
            mDragElement = null;
        }
        
        PuzzleCursor.Clear();
        Puzzle.Self.mState = Puzzle.eState.BeforeDetermine;
    }
	
	///移動時間到.
	public void TimeOver()
	{
		OnPress(false);
	}
	
	///設定指標系統狀態.
	public void UpdateCursor()
	{
		// The sprite is looked up from this button's own mRange. A positive DragSetTime replaces
		// the default time of DragTime + DragExtraTime.
		if(mDragElement != null)
		{			
			UISprite aElePic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol,mRange.mRow]].mPic;
			
			if (PuzzleConst.DragSetTime > 0)
			{
	            PuzzleCursor.Set(aElePic.atlas, aElePic.spriteName, PuzzleConst.DragSetTime);
			}
			else
			{
	            PuzzleCursor.Set(aElePic.atlas, aElePic.spriteName, PuzzleConst.DragTime + PuzzleConst.DragExtraTime);
			}
		}
		else
		{
			PuzzleCursor.Clear();
		}
	}
	
	public void OnTouchHover(bool aOver)
	{
		///必需為拖曳狀態.
		if(Puzzle.Self.mState != Puzzle.eState.Drag)
			return;
		
		///必需已經拖曳元素.
		if(mDragElement == null)
			return;
		
		///不考慮對原地做動作.
		if(mDragElement == this)
			return;
		
		// Marks that at least one swap happened; the release path checks this to tell a real move
		// from a plain tap.
		mMoveElement = true;

        Puzzle.Self.mLastBtn = this; 

		Puzzle.Self.AddMoveData(mDragElement.mRange,mRange);
		
		// The hovered button becomes the held one, so the next hover swaps from this cell.
		mDragElement = this;

		// play effect
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(25,true));
	}
	
	
	///更新元素位置.
	public void UpdatePos()
	{
		transform.localPosition = GetRowColPos();
	}
	
	///得到行列的實際位置.
	Vector3 GetRowColPos()
	{		
		// Column steps right by RowLen and row steps down by ColLen, offset by 5, so col 2, row 7
		// gives OrigPos + (2*RowLen, -2*ColLen, 0).
		Vector3 aV3 = PuzzleConst.OrigPos + new Vector3(PuzzleConst.RowLen*mRange.mCol,-PuzzleConst.ColLen*(mRange.mRow-5),0);
		
		return aV3;
	}
}
