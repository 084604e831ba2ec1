/*
 * Shows the PvP reward screen as a timed animation. Finish_OpenMenu starts the Init coroutine.
 * Init finds the menu's widgets, moves the title and main panel 1000 units off their places, fills
 * in the reward text and creates a hidden pet button for each filled team slot, then runs UIMove.
 * UIMove slides the panels back, shows the parts one after another, counts up the EXP labels and
 * sets mIsFinish. OnClick closes the menu only after that, and Free destroys what is left in the
 * label and button arrays.
 */
using UnityEngine;
using System.Collections;

public static class PvPReward
{
    /// <summary>
    /// Actor that receives the click handler registered at the end of Init.
    /// </summary>
    static TActor mUIActor = null;

    /// <summary>
    /// 主 UI
    /// </summary>
    static GameObject mUI = null;
    /// <summary>
    /// 主介面
    /// </summary>
    static GameObject mMainUI = null;
    /// <summary>
    /// 標題
    /// </summary>
    static GameObject mTitleObj = null;
    /// <summary>
    /// 贏家照片
    /// </summary>
    static UISprite mWinnerPic = null;
    /// <summary>
    /// PVP聲望與經驗
    /// </summary>
    static UILabel mGetRenownLabel = null;
    /// <summary>
    /// 5隻怪獸得到的經驗
    /// </summary>
    static UILabel[] mGetExpLabel = new UILabel[5];
    /// <summary>
    /// 5隻怪獸的按鈕
    /// </summary>
    static GameObject[] mPetBtn = new GameObject[5];
    /// <summary>
    /// 開篷是否播放結束
    /// </summary>
    static bool mIsFinish = false;

    public static void Finish_OpenMenu(TActor iUIActor)
    {
        // Turns off multi-touch before the coroutine starts; nothing shown in this class turns it
        // back on.
        Input.multiTouchEnabled = false;
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }

    public static IEnumerator Init(TActor iUIActor)
    {
        mUI = GGUIController.FindMenu("PvPReward").m_GameObject;
        mUI.LocalPostion(new Vector3(0, 0, -5));
        mIsFinish = false;
        mUIActor = iUIActor;

        mMainUI = mUI.FindChild("MainUI").gameObject;
        // Shifts the panel right by 1000 so that UIMove, which reads this moved position, can
        // tween it back by −1000 to where it was; the title gets the opposite shift.
        mMainUI.LocalPostion(new Vector3(mMainUI.transform.localPosition.x + 1000, mMainUI.transform.localPosition.y, mMainUI.transform.localPosition.z));

        mTitleObj = mUI.FindChild("But_title").gameObject;
        mTitleObj.LocalPostion(new Vector3(mTitleObj.transform.localPosition.x - 1000, mTitleObj.transform.localPosition.y, mTitleObj.transform.localPosition.z));
        mUI.FindChild("But_title/Btn_back").gameObject.SetActive(false);

        mWinnerPic = mUI.FindChild("MainUI/Sprite (Fight_artword_01A)").GetComponent<UISprite>();
        mWinnerPic.gameObject.SetActive(false);
        mGetRenownLabel = mUI.FindChild("MainUI/word_TeamPrize1").GetComponent<UILabel>();
        mGetRenownLabel.gameObject.SetActive(false);
        // Each label starts empty and centred, so nothing shows until the count-up in UIMove
        // writes to it.
        for (int i = 0; i < mGetExpLabel.Length; i++)
        {
            mGetExpLabel[i] = mUI.FindChild("MainUI/word_Prize" + (i + 1)).GetComponent<UILabel>();
            mGetExpLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mGetExpLabel[i].pivot = UIWidget.Pivot.Center;
            mGetExpLabel[i].text = string.Empty;

        }

        string Tip = string.Empty;
        // The reward text depends on the battle data: Winner 0 also changes the artwork and gives
        // +1/+1, otherwise aIsFriend 0 gives +5/+5 and any other value gives +2/+1.
        if (PuzzlePvP.mPvPBattleData.Winner == 0)
        {
            mWinnerPic.spriteName = "Fight_artword_02a";
            Tip = GLoadFileMgr.pStringsFile.GetTextByID(375) + " [ffea78] +1[-]\n\n";
            Tip += (GLoadFileMgr.pStringsFile.GetTextByID(376) + " [a5ff74] +1");
        }
        else
        {
            if (PuzzlePvP.mPvPBattleData.aIsFriend==0)
            {
                Tip = GLoadFileMgr.pStringsFile.GetTextByID(375) + " [ffea78] +5[-]\n\n";
                Tip += (GLoadFileMgr.pStringsFile.GetTextByID(376) + " [a5ff74] +5");
            }
            else
            {
                Tip = GLoadFileMgr.pStringsFile.GetTextByID(375) + " [ffea78] +2[-]\n\n";
                Tip += (GLoadFileMgr.pStringsFile.GetTextByID(376) + " [a5ff74] +1");
            }
        }
        mGetRenownLabel.text = Tip;

        for (int i = 0; i < PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers.Length; i++)
        {
            // Slots with ItemID 0 get no button, so their mPetBtn entry keeps its old value (null
            // on first use) and UIMove skips null entries.
            if (PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemID == 0)
            {
                continue;
            }

            mPetBtn[i] = MonoSingleton<RMS>.Inst.ResLoad("PetBtn");
            mUI.FindChild("MainUI").AddChild(mPetBtn[i]);
            mPetBtn[i].LocalScale(Vector3.one);
            // Buttons are 111 units apart starting at x −212.4361, so slot 2 sits at about 9.56.
            mPetBtn[i].LocalPostion(new Vector3(-212.4361f + (i * 111), -83, 0));

            mPetBtn[i].GetComponent<PetAttr>().SetNpcAttr(mPetBtn[i].transform.localPosition.x,
                                                          mPetBtn[i].transform.localPosition.y,
                                                          PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemID,
                                                          (byte)PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemLV,
                                                          PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.HP_PlusValue,
                                                          PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ATK_PlusValue,
                                                          PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.REV_PlusValue,
                                                          null);
            // Kept hidden until UIMove shows all buttons at once.
            mPetBtn[i].SetActive(false);
        }
        GGameEngine.GameMgr.pSocketMgr.Send_36_12_GetPvpHistory();
        mUIActor.OnUIClick("MainUI", OnClick, null);
        
        // The slide-in only starts after the login message box coroutine has finished.
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));
        yield return GGameEngine.Mono.StartCoroutine(UIMove());
    }

    public static IEnumerator UIMove()
    {
        // Both tweens last 0.3 s, and the 1 s wait after them lets the slide-in finish before the
        // winner picture appears.
        TweenPosition.Begin(mTitleObj, 0.3f, new Vector3(mTitleObj.transform.localPosition.x + 1000, mTitleObj.transform.localPosition.y, mTitleObj.transform.localPosition.z));
        TweenPosition.Begin(mMainUI, 0.3f, new Vector3(mMainUI.transform.localPosition.x - 1000, mMainUI.transform.localPosition.y, mMainUI.transform.localPosition.z));

        yield return new WaitForSeconds(1.0f);

        mWinnerPic.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        mGetRenownLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i] != null)
                mPetBtn[i].SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        float aGetExpT = 0;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(42,false,null));
        // aGetExpT grows by the frame time and is clamped to 0.5, so the last pass always shows
        // the full bonus. For example, with ExpBonus 200, aGetExpT 0.25 shows "+100EXP" and 0.5
        // shows "+200EXP".
        while (aGetExpT < 0.5f)
        {
            aGetExpT += Time.deltaTime;
            if (aGetExpT > 0.5f)
                aGetExpT = 0.5f;

            for (int i = 0; i < mGetExpLabel.Length; i++)
            {
                // Only slots with an ItemID get a number, which matches the slots that received a
                // button in Init.
                if (PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemID > 0)
                    mGetExpLabel[i].text = "+" + (int)((aGetExpT / 0.5f) * PuzzlePvP.mPvPBattleData.ExpBonus) + "EXP";
            }

            yield return new WaitForEndOfFrame();
        }

        mIsFinish = true;
    }

    static void OnClick(object iObject)
    {
        if (mIsFinish)
        {
            // The flag is cleared after closing, so more clicks do nothing until Init runs again.
            GGUIController.CloseMenu("PvPReward");
            mIsFinish = false;
            GNewMainUI.GNewMainUI_PVP();
        }
    }

    public static void Free()
    {
        if (mGetExpLabel != null)
        {
            // Each slot is nulled after being destroyed, so a later Init or Free starts from empty
            // entries.
            for (int i = 0; i < mGetExpLabel.Length; i++)
            {
                Object.Destroy(mGetExpLabel[i]);
                mGetExpLabel[i] = null;
            }
        }
        if (mPetBtn != null)
        {
            for (int i = 0; i < mPetBtn.Length; i++)
            {
                Object.Destroy(mPetBtn[i]);
                mPetBtn[i] = null;
            }
        }
    }
}
