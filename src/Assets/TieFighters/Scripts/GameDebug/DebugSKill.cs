/*
 * Debug button that resets the skill countdown to 1, wherever it is above 1, for each main-team
 * pet and for the slot after them.
 */
using UnityEngine;

public class DebugSKill : MonoBehaviour 
{
    void Start()
    { }

    void Update()
    { }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0f + 0, 0f + 0, 100, 60), "SkillUp"))
        {
            // A main team index of 0 is read as team 1, and members whose index is 0 are skipped.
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
            // Slot mSize is the one after the team members.
            if (Puzzle.Self.mPetBtn[mSize].mSkillRound > 1)
            {
                Puzzle.Self.mPetBtn[mSize].mSkillRound = 1;
            }
        }
    }
}
