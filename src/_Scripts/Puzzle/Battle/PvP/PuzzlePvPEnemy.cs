/*
 * Enemy side of a player-versus-player puzzle battle. Matched element counts from AddPvPEleNum
 * build up an attack value, shown as a jumping hit number above the enemy. AtkPet applies that
 * value to the pet chosen by FindAtkPet, or to every pet once a match of three or more has set
 * AllAtk. Damage is scaled by element relation and subtracted from the pets' mHp. RoundInit clears
 * the attack data, element count and hit number between rounds.
 */
using UnityEngine;
using System.Collections;

public class PuzzlePvPEnemy : PuzzleEnemy
{
	UILabel mHitBlood ;
	int _mNewHit ;
	/// <summary>
	/// Assigning this also updates the label: zero hides it, and any other value shows the number.
	/// </summary>
	public int mNewHit
	{
		get
		{
			return _mNewHit ;
		}
		set
		{
			_mNewHit = value ;
			if(value == 0)
			{
				mHitBlood.gameObject.SetActive(false);
			}
			else
			{
				mHitBlood.text = value.ToString();
				mHitBlood.gameObject.SetActive(true);
			}
		}
	}
	private Vector3 JumpHitOrigPos = new Vector3(0, 10, 0);
	private Vector3 JumpHitJumpPos = new Vector3(0, 60, 0);
	private int mElementNum ;
	public bool mIsPlaying ;
	private PuzzleHitNum[] mPetHit ;
	protected override void Awake()
	{
		base.Awake();
		transform.localScale = new Vector3(0.005f,0.005f,0.005f);
		GameObject aBloodLabel = Resources.Load("Puzzle/HitNum") as GameObject;
		GameObject aHitObj = GameObject.Instantiate(aBloodLabel) as GameObject ;
		mHitBlood = aHitObj.GetComponent<UILabel>();
		aHitObj.transform.parent = m2DPos.transform;
		aHitObj.transform.localPosition = JumpHitOrigPos;
		aHitObj.transform.localScale = new Vector3(50,60,1);
		// One hit number per pet index 0 to MaxPet, the same range the targeting loops below walk.
		mPetHit = new PuzzleHitNum[PuzzleConst.MaxPet + 1];
		aBloodLabel = Resources.Load("Puzzle/HitNum") as GameObject;
		for(int i = 0 ; i < (PuzzleConst.MaxPet + 1) ; i++)
		{
			aHitObj = GameObject.Instantiate(aBloodLabel) as GameObject ;
			mPetHit[i] = aHitObj.GetComponent<PuzzleHitNum>();
			mPetHit[i].transform.parent = transform ;
			mPetHit[i].transform.localScale = new Vector3(30,30,0);
		}
		//血量差異值初始化
		GameObject lBloodLabelObj = Resources.Load("Puzzle/NGUILabel") as GameObject;
		GameObject lBloodLabel = GameObject.Instantiate(lBloodLabelObj) as GameObject;
		mBloodDelta = lBloodLabel.GetComponent<UILabel>();
		lBloodLabel.transform.parent = mBlood.transform;
		lBloodLabel.transform.localPosition = new Vector3(48,-32,-0.5f);
		lBloodLabel.transform.localScale = new Vector3(30,30,1);
		mBloodDelta.color = new Color(0,1,0,1);
		mBloodDelta.gameObject.SetActive(false);
	}

	public void RoundInit()
	{
		mAtkData = new TAtkData(true);
		mElementNum = 0 ;
		mNewHit = 0 ;
	}
	
	public IEnumerator PlayJumpHit(int aDestHit)
	{
		// The shown count rises linearly from its current value to aDestHit over JumpHitTime. The
		// angle goes from 0 to PI, so the label's y follows a half sine arc from 10 up to 60 at
		// the midpoint and back down.
		float aBloodVelocity = (aDestHit - mNewHit)/PuzzleConst.JumpHitTime;
		float aTime = 0 ;
		float aAngleVelocity = Mathf.PI/PuzzleConst.JumpHitTime ;
		float aNewAngle = 0 ;
		float aNewHit = mNewHit ;
		mNewHit = Mathf.FloorToInt(aNewHit);
		mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos ;
		yield return null ;
		while(aTime < PuzzleConst.JumpHitTime)
		{
			aTime += Time.deltaTime ;
			aNewAngle += aAngleVelocity * Time.deltaTime ;
			aNewHit += aBloodVelocity * Time.deltaTime ;
			mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos + new Vector3(0,(JumpHitJumpPos.y - JumpHitOrigPos.y)*Mathf.Sin(aNewAngle),0) ;
			mNewHit = Mathf.FloorToInt(aNewHit);
			yield return null;
		}
		// Final values are set exactly, because frame-step rounding can stop the loop short of the
		// target.
		mNewHit = aDestHit ;
		mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos ;
	}


	public override void SetNPCID(int iNpcID)
	{
	
	}
	
	public void AddPvPEleNum(int aNum)
	{
		// A match of three or more switches to hitting all pets, and the flag stays on until
		// RoundInit. The jump target is the attack for the running total of matched elements.
		if(aNum >= 3)
		{
			mAtkData.AllAtk = true ;
		}
		mElementNum += aNum;
		StartCoroutine(PlayJumpHit(PuzzleConst.GetPvPAtk(mAtk,mElementNum)));
	}

	public void DetermineAtkWho()
	{
		if(!mAtkData.AllAtk)
		{
			mAtkData.AtkIdx = FindAtkPet();
		}
	}

	public int FindAtkPet()
	{
		// Dead pets (mHp 0) are skipped, and a higher ePuzzleEleRelation value wins. On equal
		// relation the pet with less hp wins, and on a full tie the earlier index is kept. Returns
		// -1 when every pet is dead.
		int aAtkingPet = -1 ;
		for(int i = 0 ; i < (PuzzleConst.MaxPet + 1) ; i++)
		{
			if(i == aAtkingPet)
			{
				continue;
			}
			if(((PuzzlePvPPet)Puzzle.Self.mPetBtn[i]).mHp == 0)
			{
				continue ;
			}
			if(aAtkingPet == -1)
			{
				aAtkingPet = i;
				continue ;
			}
			else
			{
				ePuzzleEleRelation aNewRelation = Puzzle.GetRelation(mElement,Puzzle.Self.mPetBtn[i].mElement) ;
				ePuzzleEleRelation aOrigRelation = Puzzle.GetRelation(mElement,Puzzle.Self.mPetBtn[aAtkingPet].mElement) ;
				if(aNewRelation > aOrigRelation)
				{
					aAtkingPet = i ;
					continue ;
				}
				else if(aNewRelation < aOrigRelation)
				{
					continue ;
				}
				else
				{
					if(((PuzzlePvPPet)Puzzle.Self.mPetBtn[i]).mHp < ((PuzzlePvPPet)Puzzle.Self.mPetBtn[aAtkingPet]).mHp)
					{
						aAtkingPet = i ;
						continue ;
					}
					else
					{
						continue ;
					}
				}
			}
		}
		return aAtkingPet;
	}

	public void AtkPet()
	{
		int aAtk = 0 ;
		// mAtkData is rebuilt for fresh per-pet results, but AllAtk is carried over so the mode
		// chosen during matching still applies.
		bool aAllAtk = mAtkData.AllAtk ;
		mAtkData = new TAtkData(true);
		mAtkData.AllAtk = aAllAtk ;
		aAtk = PuzzleConst.GetPvPAtk(mAtk,mElementNum);
		if(mAtkData.AllAtk)
		{
			for(int i = 0 ; i < (PuzzleConst.MaxPet + 1) ; i++)
			{
				AtkPet(aAtk,i);
			}
		}
		else
		{
			mAtkData.AtkIdx = FindAtkPet ();
			if(mAtkData.AtkIdx != -1)
			{
				AtkPet(aAtk,mAtkData.AtkIdx);
			}
		}
	}

	public void AtkPet(int aAtk , int aEmeIdx)
	{
		// Dead pets are left out, and their result entries keep the fresh defaults.
		if(((PuzzlePvPPet)Puzzle.Self.mPetBtn[aEmeIdx]).mHp <= 0)
		{
			return ;
		}
		mAtkData.AtkBefore[aEmeIdx] = aAtk;
		mAtkData.Relation[aEmeIdx] = Puzzle.GetRelation(mElement,Puzzle.Self.mPetBtn[aEmeIdx].mElement);
		// Generation doubles the damage and Inhibition halves it, rounding down (7 becomes 3); any
		// other relation leaves it unchanged.
		switch(mAtkData.Relation[aEmeIdx])
		{
		case ePuzzleEleRelation.Generation :
			mAtkData.AtkAfter[aEmeIdx] = aAtk * 2 ;
			break ;
		case ePuzzleEleRelation.Inhibition :
			mAtkData.AtkAfter[aEmeIdx] = Mathf.FloorToInt(aAtk * 0.5f);
			break ;
		default :
			mAtkData.AtkAfter[aEmeIdx] = aAtk;
			break ;
		}
		((PuzzlePvPPet)Puzzle.Self.mPetBtn[aEmeIdx]).mHp -= Mathf.Min(((PuzzlePvPPet)Puzzle.Self.mPetBtn[aEmeIdx]).mHp ,mAtkData.AtkAfter[aEmeIdx]);
	}

	public override IEnumerator PlayAtkEmeny(bool iSkill = false)
	{
		yield break ;
	}
	
	public IEnumerator PlayHeal(int aHeal)
	{
		// The delta text runs alongside and is not awaited; only the bar movement is waited for.
		StartCoroutine(SetBloodDeltaText(aHeal));
		yield return StartCoroutine(MoveBlood());
	}

	public void DoReady()
	{
		// DoReady and DoDef do nothing for a defeated enemy, so dead avatars play no animation.
		if(mHp <= 0)
		{
			return ;
		}
		StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Ready));
	}

	public void DoDef()
	{
		if(mHp <= 0)
		{
			return ;
		}
		StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Def));
	}

}
