/*
 * Debug panel for battle and tutorial shortcuts: start PVP at a typed rank, skip the tutorial,
 * force a win, kill all enemies, and reset skill cooldowns. A forced win on a stage whose receive
 * kind is 2, with a floor from 1 to 50, goes through CheckStage, which reports the finished marks;
 * any other forced win sends a plain game result.
 */
using UnityEngine;
using System.Collections;

public class DebugPassTeach : MonoBehaviour {

    GameObject mUI = null;
    /// <summary>
    /// Starts empty, so the PVP button does nothing until a rank is typed.
    /// </summary>
    string mPVPRankText = string.Empty;
    string mMoveXText = "0";
    string mMoveYText = "0";
    string mPicNumText = "0";
    string mFloorNum = "0";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
        if (GUI.Button(new Rect(0f + 50, 0f + 0, 100, 60), "PVP"))
        {
            if(mPVPRankText != string.Empty)
                GGameEngine.GameMgr.pSocketMgr.Send_36_1_StartPVP(0, mPVPRankText.ToInt());
        }

        mPVPRankText = GUI.TextField(new Rect(50f, 80f, 80, 26), mPVPRankText, 25);

        if (GUI.Button(new Rect(0f + 150, 0f + 0, 100, 60), "PassTeach"))
        {
            GNewPlayerTeachUI.PassTeach();
        }

        mFloorNum = GUI.TextField(new Rect(0f + 250, 80f, 80, 26), mFloorNum, 25);

        if (GUI.Button(new Rect(0f + 250, 0f + 0, 100, 60), "Win"))
        {
            GClearUI.SetExpData(GGameEngine.GameMgr.mBaseType.LV, GGameEngine.GameMgr.mBaseType.PlayerEXP);
            
            //來這邊確認是否為新手教學
            byte mKind = GLoadFileMgr.pWeekWarFile.GetReceiveKind(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);

            // Floor 50 counts as a win and floors 1 to 49 as a loss; for example, floor 20 sets
            // bIsWin to false and reports the marks for floor 20.
            if (mKind == 2 && mFloorNum.ToByte() >= 1 && mFloorNum.ToByte() <= 50)
            {
                if(mFloorNum.ToByte() == 50)
                {
                    Puzzle.Self.bIsWin = true;
                }
                else{
                    Puzzle.Self.bIsWin = false;
                }

                CheckStage(mFloorNum.ToByte());
            }
            else
            {
                GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(0, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
            }
        }
        if (GUI.Button(new Rect(0f + 350, 0f + 0, 100, 60), "Kill"))
        {
            // Covers MaxPet + 1 pet slots. Every slot with an NPC ID gets a huge pending hit
            // before DoAtk resolves the attack.
            for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
            {
                if (Puzzle.Self.mPetBtn[i].mNpcID > 0)
                {
                    Puzzle.Self.mPetBtn[i].mNewHit = 99999999;
                }
            }
            StartCoroutine(Puzzle.Self.DoAtk(false, 0, false,false));
        }
        if (GUI.Button(new Rect(0f + 450, 0f + 0, 100, 60), "Skill"))
        {
            // A team index of 0 is read as team 1, because the array is indexed by mIdx - 1.
            byte mIdx = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
            if (mIdx == 0) mIdx = 1;
            int mSize = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[mIdx - 1].MemberIdxAy.Length;
            for (int i = 0; i < mSize; ++i)
            {
                ushort mCmpIdx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[mIdx - 1].MemberIdxAy[i];
                if (mCmpIdx == 0)
                    continue;

                //判斷目前到幾回合
                if (Puzzle.Self.mPetBtn[i].mSkillRound > 1)
                {
                    Puzzle.Self.mPetBtn[i].mSkillRound = 1;
                }
            }
            // Slot mSize, the one after the team members, gets the same reset.
            if (Puzzle.Self.mPetBtn[mSize].mSkillRound > 1)
            {
                Puzzle.Self.mPetBtn[mSize].mSkillRound = 1;
            }
        }
        mMoveXText = GUI.TextField(new Rect(0f + 550, 0f + 80, 80, 26), mMoveXText, 25);
        mMoveYText = GUI.TextField(new Rect(0f + 550, 0f + 110, 80, 26), mMoveYText, 25);
        mPicNumText = GUI.TextField(new Rect(0f + 550, 0f + 140, 80, 26), mPicNumText, 25);
        if (GUI.Button(new Rect(0f + 550, 0f + 0, 100, 60), "SetPic"))
        {
            StartCoroutine( TestSelectOpenPic(mPicNumText.ToInt(), mMoveXText.ToInt(), mMoveYText.ToInt()) );
        }
    }

    IEnumerator TestSelectOpenPic(int PicNum,int MoveX,int MoveY)
    {
        yield break;
    }
    
    //==========================================
    //功    能: 組成教學訊息格式
    //更新時間:2012/10/6
    //==========================================
    public void CheckStage(byte mFloor)
    {
        // Builds the mark list for the finish-teach message from the IDs for this floor and fight
        // scene, with zeros dropped.
        ushort[] mIds = GLoadFileMgr.pMark.GetMarkID(mFloor, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);

        //計算數量
        byte mSize = 0;
        // The first pass counts nonzero IDs so the result array is sized exactly; for {4, 0, 9},
        // mSize is 2 and mAy becomes {4, 9}.
        for (int i = 0; i < mIds.Length; ++i)
        {
            if (mIds[i] > 0)
            {
                mSize ++;
            }
        }

        ushort[] mAy = new ushort[mSize];
        int mCounter = 0;
        for (int i = 0; i < mIds.Length; ++i)
        {
            if (mIds[i] > 0)
            {
                mAy[mCounter] = mIds[i];
                mCounter++;
            }
        }
        // The count and the compact array are sent together in one finish-teach request.
        GGameEngine.GameMgr.pSocketMgr.Send_34_20_FinishTeach(mSize, mAy);
    }
}
