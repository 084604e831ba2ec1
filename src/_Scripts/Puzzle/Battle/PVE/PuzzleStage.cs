/*
 * Holds the current battle's monster waves and puts them on screen. StageInit copies each round's
 * monster list from the game manager's stage data into mStage.DataAy. SetStage fills the enemy
 * slots for the round in mRound from the monster file. LoadStage lays the active enemies out side
 * by side and centres the group. ShowEnemy fades them in and, on the last round, adds boss
 * effects, voices and music. IsFinish is what moves mRound forward, so the other methods act on
 * whatever round it last advanced to.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;
using GameStruct;

public class PuzzleStage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the most recently woken instance.
	/// </summary>
	public static PuzzleStage Self ;
	
	public int mRound ;
	public TMsgIntoOKData mStage ;

	public int[][] cStageNpcID = new int[][]{new int[]{20302}, new int[]{20302, 20302}, new int[]{20022}};
	public int[][] cStageNpcID2 = new int[][]{new int[]{20301, 20301}, new int[]{20508, 20301}, new int[]{20026, 20010}};
	public int[][] cStageNpcID3 = new int[][]{new int[]{20301, 20301}, new int[]{20513}, new int[]{20509, 20513}, new int[]{20031, 20625}};
	public int[][] cStageNpcID4 = new int[][]{new int[]{20303, 20303}, new int[]{20304, 20304}, new int[]{20015, 20019}};
	public int[][] cStageNpcID5 = new int[][]{new int[]{20201, 20574, 20201}, new int[]{20505, 20605}, new int[]{20035, 20039}, new int[]{20008}};
	public int[][] cStageNpcID6 = new int[][]{new int[]{20102, 20572, 20102}, new int[]{20572, 20517}, new int[]{20501, 20621}, new int[]{20631}, new int[]{20004}};
						   
	void Awake()
	{
		Self = this ;
		gameObject.name = GetType().ToString();
		// Parented under the Puzzle object, so Puzzle.Self must already exist when this Awake
		// runs.
		transform.parent = Puzzle.Self.gameObject.transform;
		mStage = new TMsgIntoOKData();
	}

	public void StageInit()
	{
		mRound = 0 ;
		// The outer length is the configured round count and each inner length is that round's
		// MonsterNums. FightSceneRoundData needs at least RoundNums entries.
		mStage.DataAy = new TMsgIntoPackData[GGameEngine.GameMgr.mBaseType.MRS.RoundNums][];
		for(int i = 0 ; i < mStage.DataAy.Length ; i++)
		{
			Debug.Log("第" + (i + 1) + "回合有" + GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterNums + "怪");
			mStage.DataAy[i] = new TMsgIntoPackData[GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterNums];
			for(int j = 0 ; j < mStage.DataAy[i].Length ; j++)
			{
				// Fields are written straight onto freshly allocated array elements with no
				// construction, so this relies on TMsgIntoPackData being a struct.
				mStage.DataAy[i][j].ID = GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterData[j].Mon_ID;
				mStage.DataAy[i][j].Drop = GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterData[j].DropType;
				mStage.DataAy[i][j].Money = GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterData[j].DropMoney_Self;
				mStage.DataAy[i][j].DID = GGameEngine.GameMgr.mBaseType.MRS.FightSceneRoundData[i].MonsterData[j].DropItemID;
			}
		}
	}

	public bool IsFinish()
	{
		// True means the current round is the last one, and mRound is left unchanged. Otherwise
		// mRound advances as a side effect. With 3 rounds, calls at mRound 0 and 1 return false
		// and step to 1 and 2, and the call at 2 returns true.
		if(mRound >= mStage.DataAy.Length - 1)
		{
			return true ;
		}
		else
		{
			++mRound ;
			return false ;
		}
	}
	
	public void SetStage()
	{		
		// Every slot is hidden and its egg destroyed before refilling, so enemies from the
		// previous wave cannot stay on screen.
		for(int i = 0 ; i < PuzzleConst.MaxEmeny ; i++)
		{
			Puzzle.Self.mEnemy[i].gameObject.SetActive(false);
			Puzzle.Self.mEnemy[i].DestroyBallEgg();
		}
		
		// The count includes entries with ID 0 or no monster record. Those slots are skipped below
		// and stay inactive, but they still count toward mEnemyNum.
		Puzzle.Self.mEnemyNum = mStage.DataAy[mRound].Length ;
		Debug.Log("此回合怪物有" + Puzzle.Self.mEnemyNum + "隻");
		for(int i = 0 ; i < Puzzle.Self.mEnemyNum ; i++)
		{
			if(mStage.DataAy[mRound][i].ID == 0)
			{
				continue ;
			}
			rMonsterType data = GLoadFileMgr.pMonsterFile.GetRecordByID(mStage.DataAy[mRound][i].ID);
			if(data == null)
			{
				continue;
			}

			Debug.Log("Monster ID:" + mStage.DataAy[mRound][i].ID);
			Debug.Log("Pet ID:" + data.PetID);

			Puzzle.Self.mEnemy[i].SetNPCID(mStage.DataAy[mRound][i].ID);
			Puzzle.Self.mEnemy[i].mNpcID = data.PetID ;
			Puzzle.Self.mEnemy[i].mMaxHp = data.HP;
			Puzzle.Self.mEnemy[i].mNewHp = data.HP;
			Puzzle.Self.mEnemy[i].mHp = data.HP;
			Puzzle.Self.mEnemy[i].mAtk = data.Atk;
			Puzzle.Self.mEnemy[i].mDef = data.Def;
			// Attribute is 1-based, hence the -1 when indexing ExcelElementTable.
			Puzzle.Self.mEnemy[i].mElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[data.Attribute-1];
			Puzzle.Self.mEnemy[i].EachRoundAtk =  data.CD;
			// The integer Random.Range excludes its max, so the +1 makes the pick inclusive
			// between the smaller and larger of StartCD and CD. For example, StartCD 3 and CD 1
			// give Range(1,4), which yields 1, 2 or 3.
			Puzzle.Self.mEnemy[i].mRemainRound = (byte)UnityEngine.Random.Range((data.StartCD>data.CD)?data.CD:data.StartCD,(data.StartCD>data.CD)? data.StartCD+1:data.CD + 1);
			Puzzle.Self.mEnemy[i].mMonsterID = mStage.DataAy[mRound][i].ID;
			Puzzle.Self.mEnemy[i].mbDie = false ;
			Puzzle.Self.mEnemy[i].mAttackMode = data.AttackMode;
			Puzzle.Self.mEnemy[i].SetAttackCondition(data.AttackMode,true);
			Debug.Log("AttackMode:" + data.AttackMode);
			
			Puzzle.Self.mEnemy[i].gameObject.SetActive(true);
		}
	}

	public void LoadStage()
	{
		// aX collects positions from left to right. For widths 100 then 200: at i=1, aX = 100 +
		// (200-100)/2 = 150, so the second enemy sits at x 150. After the loop the last width is
		// added, giving a span of 350. The first enemy keeps its existing position.
		float aX = 0;
		for(int i = 0 ; i < Puzzle.Self.mEnemyNum ; i++)
		{
			Puzzle.Self.mEnemy[i].gameObject.SetActive(true);
			if(i != 0)
			{
				aX += Puzzle.mEmenyTable[Puzzle.Self.mEnemy[i-1].mEmenyKind].XSize;
				aX += (Puzzle.mEmenyTable[Puzzle.Self.mEnemy[i].mEmenyKind].XSize - Puzzle.mEmenyTable[Puzzle.Self.mEnemy[i-1].mEmenyKind].XSize)/2;
				Puzzle.Self.mEnemy[i].m2DPos.transform.localPosition = new Vector3(aX,0,0);
				if(Puzzle.Self.mEnemy[i].mBallEgg != null)
				{
					Puzzle.Self.mEnemy[i].mBallEgg.transform.localPosition = new Vector3(aX,Puzzle.Self.mEnemy[i].mBallEgg.transform.localPosition.y,Puzzle.Self.mEnemy[i].mBallEgg.transform.localPosition.z);
				}
				// Later enemies' images are turned off here; ShowEnemy turns each one back on
				// during its fade-in.
				Puzzle.Self.mEnemy[i].m2DPos.gameObject.SetActive(false);
			}
		}
		aX += Puzzle.mEmenyTable[Puzzle.Self.mEnemy[Puzzle.Self.mEnemyNum-1].mEmenyKind].XSize;
		
		float aOffsetX = 0;
		for(int i = 0 ; i < Puzzle.Self.mEnemyNum ; i++)
		{
			// Adding XOffset divided by the count gives the average offset across the enemies.
			// Each collider is then sized to its picture's scale and placed at the picture's
			// combined local position.
			aOffsetX += Puzzle.mEmenyTable[Puzzle.Self.mEnemy[i].mEmenyKind].XOffset/ Puzzle.Self.mEnemyNum;
			Puzzle.Self.mEnemy[i].mCollider.size = Puzzle.Self.mEnemy[i].m2DPic.transform.localScale;
			Puzzle.Self.mEnemy[i].mCollider.transform.localPosition = Puzzle.Self.mEnemy[i].m2DPos.transform.localPosition + Puzzle.Self.mEnemy[i].m2DPic.transform.localPosition;
		}
		if(Puzzle.Self.mEnemyNum == 1) {
			Puzzle.Self.mEnemyGroup.transform.localPosition = new Vector3(0,0,0);
		} else {
			// Centres the row within 640 units. With a span of 350 and zero offset, the group
			// lands at -270 + 145 = -125.
			Puzzle.Self.mEnemyGroup.transform.localPosition = new Vector3(-270 + aOffsetX + (640 - aX)/2,0,0);
		}
	}
	
	public IEnumerator ShowEnemy()
	{
		for(int i = 0 ; i < Puzzle.Self.mEnemyNum ; i++)
		{
			Puzzle.Self.mEnemy[i].m2DPos.SetActive( true );
			// Alpha is forced to 0 at once so that the 0.6 s fades further down start from
			// invisible.
			TweenAlpha.Begin(Puzzle.Self.mEnemy[i].m2DPic,0,0);
			if(mRound == mStage.DataAy.Length - 1)
			{
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(Puzzle.Self.mEnemy[i].mNpcID);
				if(aPetData == null)
				{
					// The continue also skips the fade-in and the health bar animation below for
					// this enemy.
					continue ;
				}

				// Only Voice values 1 to 3 play a sound; any other value is silent.
				switch(aPetData.Voice)
				{
				case 1 :
					StartCoroutine (GGameEngine.GameMgr.pSoundMgr.PlaySound(83));
					break;
				case 2 :
					StartCoroutine (GGameEngine.GameMgr.pSoundMgr.PlaySound(84));
					break;
				case 3 :
					StartCoroutine (GGameEngine.GameMgr.pSoundMgr.PlaySound(58));
					break;
				}
				//BOSS特效
				GameObject aEffBossObj = GameObject.Instantiate(Puzzle.Self.mShowBossEffect[(byte)Puzzle.Self.mEnemy[i].mElement]) as GameObject;
				aEffBossObj.transform.parent = Puzzle.Self.mEnemy[i].m2DPic.transform;
				aEffBossObj.transform.localPosition = Vector3.zero;
				aEffBossObj.transform.localScale = Vector3.one;
				aEffBossObj.SetActive(true);
				yield return new WaitForSeconds(0.3f);
			}
			TweenAlpha.Begin(Puzzle.Self.mEnemy[i].m2DPic,0.6f,1);
			TweenAlpha.Begin(Puzzle.Self.mEnemy[i].mBloodObj,0.6f,1);
			TweenAlpha.Begin(Puzzle.Self.mEnemy[i].mRoundLabel,0.6f,1);
			TweenAlpha.Begin(Puzzle.Self.mEnemy[i].mRemainRoundText.gameObject,0.6f,1);
			StartCoroutine(Puzzle.Self.mEnemy[i].MoveBlood());
			// The 0.3 s wait staggers the enemies so they appear one after another.
			yield return new WaitForSeconds(0.3f);
		}
		GNewPlayerTeachUI.SetNewPlayerStage();
		if(mRound == mStage.DataAy.Length - 1)
		{
			StartCoroutine (GGameEngine.GameMgr.pMusicMgr.PlayMusic("NormalBoss", true, 0.4f));
		}
	}

}
