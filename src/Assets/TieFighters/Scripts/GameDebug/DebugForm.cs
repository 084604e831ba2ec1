/*
 * Debug panel over the puzzle battle. It forces a win, replaces the current round's enemies with
 * IDs typed into one field per enemy slot, and sends a few server requests. Enemy IDs flow from
 * mText into Puzzle.Self.mEnemy, and the round data in PuzzleStage is resized before SetStage and
 * LoadStage rebuild the stage.
 */
using UnityEngine;

public class DebugForm : MonoBehaviour
{
    /// <summary>
    /// Holds one text field per enemy slot; an entry of 0 means the slot stays empty.
    /// </summary>
    string[] mText = new string[PuzzleConst.MaxEmeny];
    string mMoneyText = string.Empty;
    void Start()
    {
        // Seeds every slot with "0", so the Monster button starts with no enemies chosen.
        for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
        {
            mText[i] = "0";
        }
    }
    void Update()
    {
        
    }
    void OnGUI()
    {
        if (GUI.Button(new Rect(0f + 300, 0f + 0, 100, 60), "Win"))
        {
            // The clear screen's exp data is taken from the current level and EXP before the game
            // result is sent.
            GClearUI.SetExpData(GGameEngine.GameMgr.mBaseType.LV, GGameEngine.GameMgr.mBaseType.PlayerEXP);
            GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(0, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
        }


        for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
        {
            mText[i] = GUI.TextField(new Rect(0f + 300, 80f + i*30, 80, 26), mText[i], 25);
        }

        if (GUI.Button(new Rect(0f + 300, 0f + 260, 100, 30), "Monster"))
        {
            // Hides every enemy and its 2D marker while counting the nonzero entries; fields 12,
            // 0, 5 give a count of 2.
            int mChooseMax = 0;
            for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
            {
                Puzzle.Self.mEnemy[i].gameObject.SetActive(false);
                Puzzle.Self.mEnemy[i].m2DPos.SetActive(false);

                if (mText[i].ToInt() != 0)
                {
                    mChooseMax += 1;
                }
            }
            // The current round's pack data is replaced with an empty array of that count before
            // the stage is rebuilt.
            PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound] = new TMsgIntoPackData[mChooseMax];
            for (int i = 0; i < mChooseMax; ++i)
            {
                if (mText[i].ToInt() == 0)
                    continue;
                Debug.Log("怪物ID:" + mText[i].ToInt());
                Puzzle.Self.mEnemy[i].SetNPCID(mText[i].ToInt());
                // Every chosen enemy gets the same fixed test stats: 100 HP, 10 attack and 10
                // defense, the green element, and one-round timers.
                Puzzle.Self.mEnemy[i].mMaxHp = 100;
                Puzzle.Self.mEnemy[i].mNewHp = 100;
                Puzzle.Self.mEnemy[i].mHp = 100;
                Puzzle.Self.mEnemy[i].mAtk = 10;
                Puzzle.Self.mEnemy[i].mDef = 10;
                Puzzle.Self.mEnemy[i].mElement = PuzzleConst.eElement.Green;
                Puzzle.Self.mEnemy[i].EachRoundAtk = 1;
                Puzzle.Self.mEnemy[i].mRemainRound = 1;
                Puzzle.Self.mEnemy[i].gameObject.SetActive(true);
                StartCoroutine(Puzzle.Self.mEnemy[i].MoveBlood());
            }
            // SetStage and then LoadStage rebuild the round; after that the chosen enemies are
            // shown again and play their round animation.
            PuzzleStage.Self.SetStage();
            PuzzleStage.Self.LoadStage();
            for (int i = 0; i < mChooseMax; ++i)
            {
                Puzzle.Self.mEnemy[i].gameObject.SetActive(true);
                Puzzle.Self.mEnemy[i].m2DPos.SetActive(true);
                StartCoroutine(Puzzle.Self.mEnemy[i].RoundAnim());
            }
        }
        if (GUI.Button(new Rect(0f + 300, 0f + 290, 100, 30), "MonsterInfo"))
        {
            GNewMainUI.OpenSelectPetInfo(new rItemType() { ItemID = (ushort)mText[0].ToInt() }, 0);
        }
        if (GUI.Button(new Rect(0f + 100, 0f, 100, 60), "NextTeach"))
        {
            GNewPlayerTeachUI.SetNewPlayerStage();
        }
        if (GUI.Button(new Rect(0f + 100, 0f + 60, 130, 60), "PassSelectFriend"))
        {
            GFightStageUI.ConfirmBtnClick((byte)2);
        }
        if (GUI.Button(new Rect(0f, 0, 100, 60), "Disconnect"))
        {
            GGameEngine.GameMgr.pSocketMgr.DisConnect();
        }
        mMoneyText = GUI.TextField(new Rect(0f, 0f + 140, 80, 26), mMoneyText, 25);
        if (GUI.Button(new Rect(0f, 0 + 80, 100, 60), "充值"))
        {
            // Sends a refill request with the typed amount. Both text fields below edit the same
            // mMoneyText.
            GGameEngine.GameMgr.pSocketMgr.Send_34_12_RefillPoint(99, mMoneyText, "0");
        }

        mMoneyText = GUI.TextField(new Rect(0f, 0 + 200, 80, 26), mMoneyText, 25);
        if (GUI.Button(new Rect(0f, 0 + 230, 80, 60), "測試讀字"))
        {
            string mString = string.Empty;

            mString = GLoadFileMgr.pRemind.GetStringByRemindWordID(mMoneyText.ToInt());
            
            
            // The message box opens only when a string is found for the typed word ID.
            if (mString != string.Empty)
                StartCoroutine(GMessageBoxUI.OpenMessageBox_Clear("測試測試", mString, null, null, 1f, -150f));
        }

    }
}
