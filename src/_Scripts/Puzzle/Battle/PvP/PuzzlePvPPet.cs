/*
 * Pet button in player-versus-player puzzle battles. Awake builds a skill cooldown bar, a health
 * bar and a health delta label from prefabs under the button. In the Prepare state the player can
 * press one pet and drop it on another, which queues a swap through AddPetMoveData; the static
 * mDragPet holds the dragged pet, and PuzzleNpcCursor shows it. The pet also turns element matches
 * into a jump-hit attack value, shakes while mShock is set, and refreshes the cooldown bar each
 * round and after using its skill.
 */
using UnityEngine;
using System.Collections ;

public class PuzzlePvPPet : PuzzlePetBtn
{
	/// <summary>
	/// Static so the pet under the drop point can read which pet was pressed; only one drag exists
	/// at a time.
	/// </summary>
	public static PuzzlePvPPet mDragPet ;
	private UISlider mSkillCD ;
	protected override void Awake( )
	{
		base.Awake();
		GameObject lMonsterBloodObj = Resources.Load("Puzzle/MonsterBlood") as GameObject;
		GameObject lSkillCD = GameObject.Instantiate(lMonsterBloodObj) as GameObject;
		mSkillCD = lSkillCD.GetComponent<UISlider>();
		lSkillCD.transform.parent = transform;
		lSkillCD.transform.localPosition= new Vector3( -60,-61,-100);
		lSkillCD.transform.localScale = new Vector3(1,0.5f,1);

		GameObject lBloodObj = GameObject.Instantiate(lMonsterBloodObj) as GameObject;
		mBlood = lBloodObj.GetComponent<UISlider>();
		mBloodSprite = lBloodObj.GetComponentInChildren<UIFilledSprite>();
		lBloodObj.transform.parent = transform;
		lBloodObj.transform.localPosition= new Vector3( -60,-50,-100);
		lBloodObj.transform.localScale = new Vector3(1,0.5f,1);

		//血量差異值初始化
		GameObject lBloodLabelObj = Resources.Load("Puzzle/NGUILabel") as GameObject;
		GameObject lBloodLabel = GameObject.Instantiate(lBloodLabelObj) as GameObject;
		mBloodDelta = lBloodLabel.GetComponent<UILabel>();
		lBloodLabel.transform.parent = transform;
		lBloodLabel.transform.localPosition= new Vector3(0,-59,-100.5f);
		lBloodLabel.transform.localScale = new Vector3(30,40,1);
		mBloodDelta.color = new Color(0,1,0,1);
		mBloodDelta.gameObject.SetActive(false);
		mShock = false ;
	}

	public override IEnumerator SetNPCID ()
	{
		yield break ;
	}
	
	public override void OnPress (GameObject go, bool aPress)
	{
		switch(Puzzle.Self.mPvPState)
		{
		case Puzzle.ePvPState.Prepare :
		case Puzzle.ePvPState.DragPet :
			// A press can start a drag only in Prepare, and a release can cancel one only in
			// DragPet. Index 5 can neither be dragged nor act as a drop target.
			if(aPress)
			{
				if(Puzzle.Self.mPvPState != Puzzle.ePvPState.Prepare)
				{
					return ;
				}
				if(mIndex == 5)
				{
					return ;
				}
				mDragPet = this ;
				Puzzle.Self.mPvPState = Puzzle.ePvPState.DragPet ;
				UpdateNpcCursor();
			}
			else
			{
				if(Puzzle.Self.mPvPState != Puzzle.ePvPState.DragPet)
				{
					return ;
				}
				mDragPet = null ;
				UpdateNpcCursor();
				Puzzle.Self.mPvPState = Puzzle.ePvPState.Prepare ;
			}
			break ;
		default :
			break ;
		}
	}

	public override void OnDrop (GameObject go, GameObject go2)
	{
		Debug.Log("OnDrop " + go.name + "," + go2.name);
		if(Puzzle.Self.mPvPState != Puzzle.ePvPState.DragPet)
		{
			return ;
		}
		// Dropping with no drag, or onto the pet that was pressed, just cancels the drag without a
		// move.
		if(mDragPet != null && mDragPet != this)
		{
			if(mIndex != 5)
			{
				Puzzle.Self.AddPetMoveData((byte)mDragPet.mIndex,(byte)mIndex);
			}
		}
		mDragPet = null ;
		UpdateNpcCursor();
		Puzzle.Self.mPvPState = Puzzle.ePvPState.Prepare ;
	}

	void UpdateNpcCursor()
	{
		if(mDragPet == null)
		{
			PuzzleNpcCursor.Clear();
		}
		else
		{
			StartCoroutine(PuzzleNpcCursor.Set(mDragPet.mNpcID));
		}
 	}
	
	public override void AddEleNum(int aNum , bool bNoAddElementNum, float aAtkaddition = 1)
	{
		// As on the enemy side, three or more matched switches to hitting all targets, and the
		// jump target is the attack for the running element total.
		if(aNum >= 3)
		{
			mAtkData.AllAtk = true ;
		}
		mElementNum += aNum;
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.HitNumScale ;
		StartCoroutine(PlayJumpHit(PuzzleConst.GetPvPAtk(mAtk,mElementNum)));
	}

	public override void StageInit()
	{
		// mSkillRound is reset to the full cooldown before base.StageInit runs.
		mSkillRound = mEachSkillRound ;
		base.StageInit();
	}

	public override void RoundInit()
	{
		base.RoundInit();
		mShock = false ;
		UpdateSkillCD();
	}

	/// <summary>
	/// Left empty, so the base RoundFinish never runs for PvP pets.
	/// </summary>
	public override void RoundFinish()
	{
	}
	
	public void DetermineAtkWho()
	{
		
		if(!mAtkData.AllAtk)
		{
			mAtkData.AtkIdx = FindAtkEmeny();
		}
	}
	
	public IEnumerator PlayHeal(int aHeal)
	{
		StartCoroutine(SetBloodDeltaText(aHeal));
		yield return StartCoroutine(MoveBlood());
	}

	public override IEnumerator GoDie ()
	{
		// Fades the picture and frame from opaque to half-transparent, applying one colour per
		// frame from the sequence FunMono.Line yields.
		foreach(Color aColor in FunMono.Line(new Color(1,1,1,1),new Color(1,1,1,0.5f),0.3f))
		{
			mPetPic.color = aColor ;
			mFramePic.color = aColor ;
			yield return null ;
		}
	}

	public void DoShock()
	{
		// The guard stops a second shake coroutine from starting while one is running.
		if(!mShock)
		{
			StartCoroutine(DoShockAnim());
		}
	}

	IEnumerator DoShockAnim()
	{
		mShock = true ;
		Vector3 aPos = transform.localPosition ;
		// Jitters the button by up to 5 units every 0.02 s until something clears mShock, such as
		// RoundInit. It then returns to the saved position.
		while(mShock)
		{
			yield return new WaitForSeconds(0.02f);
			transform.localPosition = aPos + new Vector3(Random.Range(-5f,5f),Random.Range(-5f,5f),0);
		}
		transform.localPosition = aPos ;
	}

	public override IEnumerator UsePvPSkill()
	{
		// The skill flag is cleared and the button slides back while the base skill plays, and the
		// cooldown bar is refreshed afterwards.
		mSkillAct = false ;
		StartCoroutine(MoveBtnOrig());
		yield return StartCoroutine(base.UsePvPSkill());
		UpdateSkillCD();
	}

	public void UpdateSkillCD()
	{
		// With mEachSkillRound 3, mSkillRound 3 fills 1/3 of the bar. At mSkillRound 1 it fills
		// 3/3 and the branch below fades and raises the button to show the skill is ready.
		mSkillCD.sliderValue = (float)(mEachSkillRound - (mSkillRound - 1))/mEachSkillRound ;
		if(mSkillRound - 1 == 0)
		{
			StartCoroutine(FadeBtn());
			StartCoroutine(MoveBtnUp());
		}
	}
}
