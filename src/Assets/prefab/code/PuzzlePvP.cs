/*
 * Plays back a PvP puzzle battle whose outcome is already stored in mPvPBattleData: per round, a
 * 3×6 gem board plus each side's skill and target choices. Init starts a coroutine that builds the
 * board, attack lights and both teams, then sets mState to BeforeDetermine; an external per-frame
 * Update call drives the rest by dispatching on mState. Each Determine step clears one element's
 * gems (Fire, Water, Green, Bright, Dark in turn) and feeds combos to the matching pets. After
 * Dark, or once the board is empty, skill cut-ins, attacks and RoundInit follow, which loads the
 * next board or shows the ending. All state lives in static fields, so only one battle can run at
 * a time, and Free tears it down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static; the coroutines are started on GGameEngine.Mono, so they run on that
/// shared MonoBehaviour and not on an instance of this class.
/// </summary>
public class PuzzlePvP
	:BaseObject
{
    /// <summary>
    /// Phases of the battle. Update only acts on BeforeDetermine, RoundInit and Determine; the
    /// other states just park Update while a coroutine owns the flow, and several values here are
    /// never assigned in this class.
    /// </summary>
    public enum eState
    {
        none,
        BeforeDetermine,
        RoundInit,
        Determine,
        Combo,
        Attack,
        EnemyAtk,
        AllKill,
        PlayerDie,
        RoundFinish,
        Drop,
        StageFinish,
        ShowEnding,
        Prize
    }

	/// <summary>
	/// The board is MaxRow × MaxCol = 18 gems, stored row-major, so a gem's index is row * MaxCol +
	/// col.
	/// </summary>
	public static readonly int MaxRow = 3;
	public static readonly int MaxCol = 6;
	/// <summary>
	/// Slot counts per side. Their product (25) sizes the attack light pool, although the
	/// elimination step only uses indices 0–4 for own pets and 5–9 for enemies.
	/// </summary>
	public static readonly int MaxPet = 5;
	public static readonly int MaxEmeny = 5;
    public static readonly byte mAllAtkEleCount = 4;

	public static float mJumpZ = -10;
	public static Vector3 JumpHitOrigPos = new Vector3(-265, 110, -105);
	public static Vector3 JumpHitJumpPos = new Vector3(-265, 145, -105);
    /// <summary>
    /// Flight time of an attack light from the board to a pet. It is also the base of the waits
    /// that space out elimination and attack steps.
    /// </summary>
    public static float AtkLightTime = 0.2f;

    public static GameObject mUI = null;

    public static GameObject mEle_Frame = null;
    /// <summary>
    /// mEleSprite, mEleObj and mEleProperty are parallel arrays over the board index; mEleProperty
    /// is the element that elimination matches against, independent of what the sprite shows.
    /// </summary>
    public static UISprite[] mEleSprite = null;
    public static GameObject[] mEleObj = null;
    public static PuzzleConst.eElement[] mEleProperty = null;
    public static Vector3 mLastVelocity;

    /// <summary>
    /// Pooled attack light components, created once in InitPuzzle and reused every step;
    /// mAtkLightObj holds their GameObjects at the same indices.
    /// </summary>
    public static PvPAtkLight[] mAtkLight = null;
    public static GameObject[] mAtkLightObj = null;
    public static GameObject[] mAtkLightBalls = null;
    public static GameObject[] mAtkLightEffects = null;

    public static PvPPetBtn[] mPetBtn = null;
    public static GameObject[] mPetBtnObj = null;
    /// <summary>
    /// Combo value last recorded for each own pet by DoComboDouble. DoAddAtkSkill passes it into
    /// AddAtkSkill, so skills scale with the combo of that pet's element in the current round.
    /// </summary>
    public static byte[] mPetCombo = null;

    public static PvPEnemy[] mEnemyPet = null;
    public static GameObject[] mEnemyBtnObj = null;
    /// <summary>
    /// Enemy-side counterpart of mPetCombo, filled and read the same way.
    /// </summary>
    public static byte[] mEnemyCombo = null;

	/// <summary>
	/// Backing field for mState; the property wraps it with no extra logic, so every phase change
	/// in this class goes through one setter.
	/// </summary>
	private static eState _mState = eState.none;
	public static eState mState
	{
		get 
		{ 
			return _mState;	
		}
		set 
		{
            _mState = value;
		}
	}
    /// <summary>
    /// Set at the very start of BeforeDetermine so that Update, which runs every frame while the
    /// state is still BeforeDetermine, starts the intro coroutine only once.
    /// </summary>
    public static bool mIsBeforeOver = false;
    /// <summary>
    /// Stays false until InitPuzzle has built everything; Update does nothing before then because
    /// the arrays it touches do not exist yet.
    /// </summary>
    public static bool mIsInitOver = false;
    /// <summary>
    /// Gems not yet cleared in the current round. It hitting zero ends the clearing early, and
    /// RoundInit also uses a non-zero value as a guard against being restarted every frame.
    /// </summary>
    public static byte mNotEliminateNum = (byte)(MaxRow * MaxCol);

    public static GameObject mComboEff = null;
    public static TActor mClearText = null;
    public static GameObject mBlackAlpha = null;
    public static UILabel mNowRoundLabel = null;
    /// <summary>
    /// Index into mPvPBattleData.AllBattleInfo for the board, skills and targets of the current
    /// round.
    /// </summary>
    public static byte mNowRound = 0;
    public static UITexture mUseSkillPetPic = null;
    public static GameObject mUseSkillEffect = null;
    public static UILabel mUseSkillName = null;
    public static GameObject mUseSkillBgPic = null;
    /// <summary>
    /// Counts elimination steps within a round so that each step plays the next sound ID (4, 5, 6,
    /// …); reset to 0 whenever a new board starts.
    /// </summary>
    public static byte mDetermineSoundCount = 0;
    public static GameObject mEnemyGroup = null;

    /// <summary>
    /// mNowDetermineKind is the element whose gems were last processed and mNextDetermineKind the
    /// one to process next. DetermineLine starts a step only while they differ, and Next being None
    /// marks that the round's clearing is finished.
    /// </summary>
    public static PuzzleConst.eElement mNowDetermineKind = PuzzleConst.eElement.None;
    public static PuzzleConst.eElement mNextDetermineKind = PuzzleConst.eElement.None;

    /// <summary>
    /// The precomputed battle: both teams, the per-round boards and choices, the round count and
    /// the winner. It must be filled before Init, since InitPuzzle and InitPvPPet read it straight
    /// away.
    /// </summary>
    public static rPvPBattleInfo mPvPBattleData;

    /// <summary>
    /// Disables multi-touch and starts the build coroutine, then returns at once; the battle only
    /// advances after InitPuzzle sets mIsInitOver.
    /// </summary>
    public static void Init(TActor iUIActor)
	{
        UnityEngine.Input.multiTouchEnabled = false;
        GGameEngine.Mono.StartCoroutine(InitPuzzle(iUIActor));
	}

    /// <summary>
    /// Builds the whole screen for round 0. Several loops yield one frame per loaded resource to
    /// spread the loading out. Only at the end does it reveal the UI, set mState to BeforeDetermine
    /// and mark init as finished.
    /// </summary>
    private static IEnumerator InitPuzzle(TActor iUIActor)
	{
        mEleSprite = new UISprite[(int)PuzzlePvP.MaxCol * (int)PuzzlePvP.MaxRow];
        mEleObj = new GameObject[(int)PuzzlePvP.MaxCol * (int)PuzzlePvP.MaxRow];
        mEleProperty = new PuzzleConst.eElement[(int)PuzzlePvP.MaxCol * (int)PuzzlePvP.MaxRow];

        // The menu stays hidden while its children are built and positioned, and is shown again
        // near the end of this coroutine.
        mUI = GGUIController.FindMenu("PvPFight").m_GameObject;
        mUI.SetActive(false);

        mEle_Frame = mUI.FindChild("Cursor").gameObject;
        mEle_Frame.LocalPostion(new Vector3(0, 0, -1));

        mBlackAlpha = mUI.FindChild("CHECK_01/SlicedSprite (Share_bk_01a)").gameObject;
        mNowRoundLabel = mUI.FindChild("wrod/wrod_Number").GetComponent<UILabel>();
        mUseSkillPetPic = mUI.FindChild("BK_Line/Hero").GetComponent<UITexture>();
        mUseSkillPetPic.gameObject.SetActive(false);
        mUseSkillEffect = MonoSingleton<RMS>.Inst.ResLoad("Flybeams");
        mUseSkillBgPic = mUI.FindChild("BK_Line/SlicedSprite (Share_bk_01a)").gameObject;
        // The cut-in pieces get fixed z depths (background -110, beam effect -111, portrait -115,
        // skill name -116), which keeps their draw order stable relative to each other.
        mUseSkillBgPic.LocalPostion(new Vector3(mUseSkillBgPic.transform.localPosition.x, mUseSkillBgPic.transform.localPosition.y, -110));
        mUseSkillName = mUI.FindChild("BK_Line/word_SkillName").GetComponent<UILabel>();
        mUseSkillName.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mUseSkillName.gameObject.SetActive(false);
        mUseSkillName.LocalPostion(new Vector3(mUseSkillName.transform.localPosition.x, mUseSkillName.transform.localPosition.y, -116));
        mUseSkillName.color = Color.yellow;
        mUI.FindChild("BK_Line").AddChild(mUseSkillEffect);
        mUseSkillEffect.LocalPostion(new Vector3(-600, 120, -111));
        mUseSkillEffect.LocalScale(Vector3.one);

        UILabel lLabel = mUI.FindChild("wrod/word_02CallName").GetComponent<UILabel>();
        lLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // Both title labels join string 373 with a nickname chosen by renown: the local player's
        // renown on the left, the defending team's on the right.
        lLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(373) + GLoadFileMgr.pPvpBonusFile.GetNickByRenown(GGameEngine.GameMgr.mBaseType.Renown);
        lLabel = mUI.FindChild("wrod/word_02CallName_R").GetComponent<UILabel>();
        lLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        lLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(373) + GLoadFileMgr.pPvpBonusFile.GetNickByRenown((int)PuzzlePvP.mPvPBattleData.DeferTeam.Renown);

        mNowDetermineKind = PuzzleConst.eElement.None;
        // The black tier strip is switched off first, and the switch then turns on one strip for
        // tiers 0–4; any other return value leaves no strip switched on.
        mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_01black)").gameObject.SetActive(false);
        switch (GLoadFileMgr.pPvpBonusFile.GetNickBGByRenown(GGameEngine.GameMgr.mBaseType.Renown))
        {
            case 0: mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_01black)").gameObject.SetActive(true); break;
            case 1: mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_02Green)").gameObject.SetActive(true); break;
            case 2: mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_03Blue)").gameObject.SetActive(true); break;
            case 3: mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_04Purple)").gameObject.SetActive(true); break;
            case 4: mUI.FindChild("BK_Line/SlicedSprite (Share_4Color_05Red)").gameObject.SetActive(true); break;
        }
        // Resets the run state here as well as at field init, so a second battle after Free starts
        // again at round 0 with Fire as the first element and a full board.
        mDetermineSoundCount = 0;
        mNextDetermineKind = PuzzleConst.eElement.Fire;
        mNotEliminateNum = (byte)(PuzzlePvP.MaxRow * PuzzlePvP.MaxCol);
        mNowRound = 0;
        mIsBeforeOver = false;
        mIsInitOver = false;

        // The label shows 10 minus the round index, e.g. 10 at round 0 and 7 at round 3, whatever
        // TotalRoundNums is.
        mNowRoundLabel.text = "" + (10 - mNowRound);

        // Template for the per-gem clear effect; EliminateEffect instantiates a copy under each
        // cleared gem.
        mComboEff = MonoSingleton<RMS>.Inst.ResLoad("Effect_combo");
        mComboEff.transform.parent = mUI.transform;
        mComboEff.transform.localPosition = Vector3.zero;
        mComboEff.transform.localScale = Vector3.one;

        GameObject lOriEle = MonoSingleton<RMS>.Inst.ResLoad("PvPElement");

        int iIdx = 0;
        // Creates one gem per cell. For row 1, col 2 the index is 1*6+2 = 8 and the local position
        // is (-242 + 2*97, -197 - 1*96) = (-48, -293), a grid of about 97×96 pitch.
        for (int i = 0; i < MaxRow; i++)
        {
            for (int j = 0; j < MaxCol; j++)
            {
                GameObject lGo = GameObject.Instantiate(lOriEle) as GameObject;
                lGo.name = "PvPElement" + (i * MaxCol + j);
                lGo.SetActive(true);

                iIdx = i * MaxCol + j;

                mEleSprite[iIdx] = lGo.GetComponent<UISprite>();
                mEleObj[iIdx] = lGo;

                // GemBoard values are 1-based, so 1 is subtracted before indexing
                // ExcelElementTable, which yields the element. EleName then maps that element to a
                // sprite name, so the sprite and mEleProperty always agree.
                mEleSprite[iIdx].spriteName = PuzzleConst.EleName[(int)PuzzleConst.ExcelElementTable[(int)mPvPBattleData.AllBattleInfo[mNowRound].GemBoard[iIdx]-1]];
                mEleProperty[iIdx] = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)mPvPBattleData.AllBattleInfo[mNowRound].GemBoard[iIdx]-1];

                mEle_Frame.AddChild(mEleSprite[iIdx].gameObject);
                lGo.LocalScale(new Vector3(95, 95, 1));
                mEleSprite[iIdx].LocalPostion(new Vector3(-242 + j * 97, -197 - i * 96, 0));
            }
        }
        // The loaded template is destroyed only after every cell has been instantiated from it.
        GameObject.Destroy(lOriEle);

        // Slot 0 of the effect table is skipped, so mAtkLightEffects[0] stays null. Each loaded
        // effect starts at zero scale and is therefore invisible.
        mAtkLightEffects = new GameObject[Puzzle.mAtkParticalTable.Length];
        for (int i = 1; i < mAtkLightEffects.Length; i++)
        {
            mAtkLightEffects[i] = MonoSingleton<RMS>.Inst.ResLoad(Puzzle.mAtkParticalTable[i]);
            // The local position is saved and restored around the reparent because assigning
            // transform.parent keeps world position, which would otherwise change the prefab's
            // local offset.
            Vector3 lTemploc = mAtkLightEffects[i].transform.localPosition;
            mAtkLightEffects[i].transform.parent = mUI.transform;
            mAtkLightEffects[i].transform.localPosition = lTemploc;
            mAtkLightEffects[i].transform.localScale = Vector3.zero;

            yield return new WaitForEndOfFrame();
        }

        // Attack light balls follow the same scheme as the effects above: slot 0 is skipped and
        // one frame is yielded per load.
        mAtkLightBalls = new GameObject[Puzzle.mAtkLightParticalTable.Length];
        for (int i = 1; i < mAtkLightBalls.Length; i++)
        {
            mAtkLightBalls[i] = MonoSingleton<RMS>.Inst.ResLoad(Puzzle.mAtkLightParticalTable[i]);
            mAtkLightBalls[i].transform.localPosition = Vector3.zero;
            mAtkLightBalls[i].transform.localScale = Vector3.one;
            mAtkLightBalls[i].transform.parent = PuzzlePvP.mUI.transform;

            yield return new WaitForEndOfFrame();
        }

        // Fills the attack light pool of MaxPet × MaxEmeny = 25 instances from one loaded
        // template, and then destroys the template.
        GameObject lAtkLightObj = MonoSingleton<RMS>.Inst.ResLoad("AtkLight");
        mAtkLight = new PvPAtkLight[MaxPet * MaxEmeny];
        mAtkLightObj = new GameObject[MaxPet * MaxEmeny];
        for (int i = 0; i < MaxPet * MaxEmeny; i++)
        {
            GameObject lGo = GameObject.Instantiate(lAtkLightObj) as GameObject;
            lGo.name = "AtkLight" + i;
            lGo.transform.parent = PuzzlePvP.mUI.transform;
            mAtkLight[i] = lGo.AddComponent<PvPAtkLight>();
            mAtkLightObj[i] = lGo;
            lGo.transform.localPosition = Vector3.zero;
            lGo.transform.localScale = new Vector3(90, 90, 0);
            lGo.SetActive(true);
        }
		GameObject.Destroy(lAtkLightObj);

        // Own-side pet buttons, stacked 110 units apart on y (0, -110, … -440). Each is left
        // inactive until InitPvPPet finds a pet record for its slot.
        mPetBtnObj = new GameObject[MaxPet];
        mPetBtn = new PvPPetBtn[MaxPet];
        mPetCombo = new byte[MaxPet];
        for (int i = 0; i < MaxPet; i++)
        {
            GameObject lGo = MonoSingleton<RMS>.Inst.ResLoad("PVPPet_L");
            lGo.name = "PetBtn" + i;
            lGo.transform.parent = mUI.transform;
            lGo.LocalPostion(new Vector3(0, i * -110));
            lGo.transform.localScale = Vector3.one;
            lGo.SetActive(true);

            // The object is switched on and straight back off before the component is added, so
            // buttons for empty slots remain hidden.
            lGo.SetActive(false);
            mPetBtn[i] = lGo.AddComponent<PvPPetBtn>();
            mPetBtnObj[i] = lGo;
            mPetBtn[i].mIndex = i;

            yield return new WaitForEndOfFrame();
        }

        // Enemy buttons get their own parent object. Their names repeat the "PetBtn" + index
        // pattern of the own side, so they differ only by parent.
        mEnemyGroup = new GameObject();
        mEnemyGroup.name = "Emeny";
        mEnemyGroup.transform.parent = mUI.transform;
        mEnemyGroup.transform.localPosition = Vector3.zero;
        mEnemyGroup.transform.localScale = Vector3.one;

        mEnemyPet = new PvPEnemy[MaxEmeny];
        mEnemyBtnObj = new GameObject[MaxEmeny];
        mEnemyCombo = new byte[MaxEmeny];
        for (int i = 0; i < MaxEmeny; i++)
        {
            GameObject lGo = MonoSingleton<RMS>.Inst.ResLoad("PVPPet_R");
            lGo.name = "PetBtn" + i;
            lGo.transform.parent = mEnemyGroup.transform;
            lGo.LocalPostion(new Vector3(0, i * -110));
            lGo.transform.localScale = Vector3.one;
            lGo.SetActive(true);

            lGo.SetActive(false);
            mEnemyPet[i] = lGo.AddComponent<PvPEnemy>();
            mEnemyBtnObj[i] = lGo;
            mEnemyPet[i].mIndex = i;

            yield return new WaitForEndOfFrame();
        }

        // Stats and icons are filled in here, after both button arrays exist, because InitPvPPet
        // indexes mPetBtn and mEnemyPet directly.
        InitPvPPet();

        mUI.SetActive(true);

        // Setting the state before the flag does not matter for ordering, because Update checks
        // mIsInitOver first; on the next frame it starts BeforeDetermine.
        mState = eState.BeforeDetermine;
        mIsInitOver = true;

        // Background music is started last and awaited only by this coroutine, so the battle can
        // already advance while it loads.
        yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("PVPFight", true, 0.25f));
    }

    /// <summary>
    /// Copies both teams from mPvPBattleData into the button components, own side first and then
    /// enemies. A slot whose ItemID has no pet record keeps its cleared state and stays hidden.
    /// </summary>
    public static void InitPvPPet()
    {
        for (int i = 0; i < MaxPet; i++)
        {
            // Cleared before the lookup so that a slot reused from an earlier call does not keep
            // old stats when its new record is missing.
            mPetBtn[i].Clear();

            rPetType lValue = GLoadFileMgr.pPetFile.GetRecordByID((int)PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemID);
            if (lValue != null)
            {
                // Slot 0 is treated as the leader; its name goes into the leader label after
                // string 372.
                if (i == 0)
                {
                    UILabel lLabel = mUI.FindChild("wrod/word_01LeaderName").GetComponent<UILabel>();
                    lLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
                    lLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(372) + lValue.NAME;
                }
                UISprite lSp = mPetBtn[i].transform.FindChild("PetFightBtn/Background/Background").GetComponent<UISprite>();
                // MainProperty is 1-based, so 1 is subtracted to index the background sprite and
                // colour tables, matching the ExcelElementTable lookup used for mElement below.
                lSp.spriteName = Puzzle.mBackGroundTable[PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MainProperty - 1];

                lSp = mPetBtn[i].transform.FindChild("PetFightBtn/Black/Sprite (Share_Box_black_01a)").GetComponent<UISprite>();
                lSp.color = Puzzle.mBackGroundColorTable[PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MainProperty - 1];

                UITexture lPic = mPetBtn[i].transform.FindChild("PetFightBtn/Head/Head").GetComponent<UITexture>();
                lPic.mainTexture = GGameEngine.GameMgr.GetTextureIconByName(lValue.Icon);

                // A PetAttr is added and configured from the member's item data; only its resolved
                // mNpcID is read back here.
                PetAttr lAttr = mPetBtn[i].transform.AddComponent<PetAttr>();
                lAttr.SetNpcAttr(0, 0, mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemID,
                                                (byte)mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ItemLV,
                                                mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.HP_PlusValue,
                                                mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ATK_PlusValue,
                                                mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.REV_PlusValue);
                lAttr.SetPlusAttr(mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.HP_AttrPlusValue,
                                                mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.ATK_AttrPlusValue,
                                                mPvPBattleData.AtkerTeam.TeamMembers[i].CharacterData.REV_AttrPlusValue);

                // A positive mNpcID is what later loops in this class test to decide whether a
                // slot holds a pet.
                mPetBtn[i].mNpcID = lAttr.mNpcID;
                mPetBtn[i].mMaxHp = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MaxHp;
                // Display HP and target HP both start at the member's current HP, so no bar change
                // is animated until an attack alters mNewHp.
                mPetBtn[i].mNewHp = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CurrHP;
                mPetBtn[i].mHp = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CurrHP;

                mPetBtn[i].mAtk = (int)mPvPBattleData.AtkerTeam.TeamMembers[i].InitAtk;
                mPetBtn[i].mDef = (int)mPvPBattleData.AtkerTeam.TeamMembers[i].InitDef;
                mPetBtn[i].mHeal = 0;
                mPetBtn[i].mHeroType = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].HeroType;
                mPetBtn[i].mLSkill = 0;
                mPetBtn[i].mSkill = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].HeroType;
                mPetBtn[i].mEachSkillRound = PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MaxRage;
                // mSkillRound is the rage still missing. For example, MaxRage 5 and CurrRage 2
                // give 3, and equal values give 0. The byte cast wraps if CurrRage is larger than
                // MaxRage.
                mPetBtn[i].mSkillRound = (byte)(PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MaxRage - PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].CurrRage);
                mPetBtn[i].mElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[PuzzlePvP.mPvPBattleData.AtkerTeam.TeamMembers[i].MainProperty - 1];

                // Each addition record is recreated per slot, so any bonus from a previous battle
                // is dropped.
                mPetBtn[i].mAtkAdditionExtra = new rAdditionExtra(true);
                mPetBtn[i].mHealAdditionExtra = new rAdditionExtra(true);
                mPetBtn[i].mHPAdditionExtra = new rAdditionExtra(true);

                mPetBtn[i].gameObject.SetActive(true);
            }
        }

        // Same setup as above for the defending team, with the right-hand labels.
        for (int i = 0; i < MaxEmeny; i++)
        {
            mEnemyPet[i].Clear();

            rPetType lValue = GLoadFileMgr.pPetFile.GetRecordByID((int)PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.ItemID);
            if (lValue != null)
            {
                if (i == 0)
                {
                    UILabel lLabel = mUI.FindChild("wrod/word_01LeaderName_R").GetComponent<UILabel>();
                    lLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
                    lLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(372) + lValue.NAME;
                }

                UISprite lSp = mEnemyPet[i].transform.FindChild("PetFightBtn/Background/Background").GetComponent<UISprite>();
                lSp.spriteName = Puzzle.mBackGroundTable[PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MainProperty - 1];

                lSp = mEnemyPet[i].transform.FindChild("PetFightBtn/Black/Sprite (Share_Box_black_01a)").GetComponent<UISprite>();
                lSp.color = Puzzle.mBackGroundColorTable[PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MainProperty - 1];

                UITexture lPic = mEnemyPet[i].transform.FindChild("PetFightBtn/Head/Head").GetComponent<UITexture>();
                lPic.mainTexture = GGameEngine.GameMgr.GetTextureIconByName(lValue.Icon);

                PetAttr lAttr = mEnemyPet[i].transform.AddComponent<PetAttr>();
                lAttr.SetNpcAttr(0, 0, mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.ItemID,
                                    (byte)mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.ItemLV,
                                    mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.HP_PlusValue,
                                    mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.ATK_PlusValue,
                                    mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.REV_PlusValue);
                lAttr.SetPlusAttr(mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.HP_AttrPlusValue,
                                    mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.ATK_AttrPlusValue,
                                    mPvPBattleData.DeferTeam.TeamMembers[i].CharacterData.REV_AttrPlusValue);

                mEnemyPet[i].mNpcID = lAttr.mNpcID;
                mEnemyPet[i].mMaxHp = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MaxHp;
                mEnemyPet[i].mNewHp = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].CurrHP;
                mEnemyPet[i].mHp = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].CurrHP;

                mEnemyPet[i].mAtk = (int)mPvPBattleData.DeferTeam.TeamMembers[i].InitAtk;
                mEnemyPet[i].mDef = (int)mPvPBattleData.DeferTeam.TeamMembers[i].InitDef;
                mEnemyPet[i].mHeal = 0;
                mEnemyPet[i].mHeroType = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].HeroType;
                mEnemyPet[i].mLSkill = 0;
                mEnemyPet[i].mSkill = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].HeroType;
                mEnemyPet[i].mEachSkillRound = PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MaxRage;
                mEnemyPet[i].mSkillRound = (byte)(PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MaxRage - PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].CurrRage);
                mEnemyPet[i].mElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[PuzzlePvP.mPvPBattleData.DeferTeam.TeamMembers[i].MainProperty - 1];

                mEnemyPet[i].mAtkAdditionExtra = new rAdditionExtra(true);
                mEnemyPet[i].mHealAdditionExtra = new rAdditionExtra(true);
                mEnemyPet[i].mHPAdditionExtra = new rAdditionExtra(true);

                mEnemyPet[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Intro shown once after init: sound, a banner scaled down from 3000 wide, then two title
    /// graphics. After about 3.5 seconds of waiting it hides the FIGHT group, grants the
    /// round-start element point and switches to Determine.
    /// </summary>
    public static IEnumerator BeforeDetermine()
    {
        // Has to be the first statement, before any yield, so it is set within the same frame that
        // Update started this coroutine.
        mIsBeforeOver = true;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(106, false, null));
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));
        yield return new WaitForSeconds(1);
        GameObject lObj = mUI.FindChild("FIGHT/Sprite (Pvp_baseling_02a)20%").gameObject;
        lObj.SetActive(true);
        lObj.LocalScale(new Vector3(3000, 2700, 1));
        TweenScale.Begin(lObj, 0.3f, new Vector3(435, 108.9826f, 1));
        yield return new WaitForSeconds(0.5f);
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(107, false, null));
        lObj = mUI.FindChild("FIGHT/Sprite (Pvp_artword_01a)").gameObject;
        lObj.SetActive(true);
        lObj.LocalScale(new Vector3(3000, 3000, 1));
        TweenScale.Begin(lObj, 0.3f, new Vector3(132, 140, 1));
        lObj = mUI.FindChild("FIGHT/Sprite (Pvp_artword_02a)").gameObject;
        lObj.SetActive(true);
        lObj.LocalScale(new Vector3(3000, 3000, 1));
        TweenScale.Begin(lObj, 0.3f, new Vector3(132, 140, 1));
        yield return new WaitForSeconds(1.5f);
        mUI.FindChild("FIGHT").gameObject.SetActive(false);
        // Gives every populated slot its start-of-round element point before the first clearing
        // step, the same as RoundInit does for later rounds.
        yield return GGameEngine.Mono.StartCoroutine(DoJumpBasicAtk());
        yield return new WaitForSeconds(0.5f);
        mState = eState.Determine;
    }
    /// <summary>
    /// Advances to the next stored round, or ends the battle when the rounds run out. Update starts
    /// this every frame while the state is RoundInit, so only the first call may do the work and
    /// later calls return at once.
    /// </summary>
    public static IEnumerator RoundInit()
    {
        // ChangeNextDetermineKind set the count to 0 on entering Attack; the first call resets it
        // to 18 before its first yield, so every later call from Update stops here.
        if (mNotEliminateNum > 0)
            yield break;

        mNowRound++;
        Debug.Log("Now Round:" + mNowRound);
        // mNowRound is 0-based, so with TotalRoundNums 3 the rounds 0, 1 and 2 are played and
        // reaching 3 shows the ending. DoShowEnding switches the state to ShowEnding
        // synchronously, which stops further restarts.
        if (mNowRound >= mPvPBattleData.TotalRoundNums)
        {
            Debug.Log("Round Is Over");
            GGameEngine.Mono.StartCoroutine(PuzzlePvP.DoShowEnding());
            yield break;
        }

        // Runs only when the clearing of the previous round has finished (Next is None); it
        // restarts the element sequence at Fire and resets the counters before loading the new
        // board.
        if (mNextDetermineKind == PuzzleConst.eElement.None)	
        {
            mDetermineSoundCount = 0;
            mNextDetermineKind = PuzzleConst.eElement.Fire;
            mNowRoundLabel.text = "" + (10 - mNowRound);
            mBlackAlpha.SetActive(false);
            mNotEliminateNum = (byte)(PuzzlePvP.MaxRow * PuzzlePvP.MaxCol);

            // Gems shrink to zero over 0.15 s, their sprites and elements are swapped for the new
            // round's board while hidden, and then they grow back to 95.
            for (int i = 0; i < mEleSprite.Length; i++)
            {
                mEleSprite[i].LocalScale(new UnityEngine.Vector3(95, 95, 1));
                TweenScale.Begin((mEleSprite[i] as MonoBehaviour).gameObject, 0.15f, new Vector3(0, 0, 0));
            }

            yield return new WaitForSeconds(0.15f);

            for (int i = 0; i < mEleSprite.Length; i++)
            {
                mEleSprite[i].spriteName = PuzzleConst.EleName[(int)PuzzleConst.ExcelElementTable[(int)mPvPBattleData.AllBattleInfo[mNowRound].GemBoard[i] - 1]];
                mEleProperty[i] = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)mPvPBattleData.AllBattleInfo[mNowRound].GemBoard[i] - 1];
                // Cleared gems were set to alpha 0 by EliminateEffect, so every gem is made
                // visible again here.
                mEleSprite[i].alpha = 255;

                mEleSprite[i].LocalScale(new UnityEngine.Vector3(0, 0, 0));
                TweenScale.Begin((mEleSprite[i] as MonoBehaviour).gameObject, 0.15f, new Vector3(95, 95, 1));
            }

            // Each slot on both sides gets its own per-round reset.
            for (int i = 0; i < PuzzlePvP.MaxPet; i++)
            {
                mPetBtn[i].RoundInit();
            }
            for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
            {
                mEnemyPet[i].RoundInit();
            }
        }
        // This flag is only checked while the state is BeforeDetermine, which does not come back
        // after the intro.
        mIsBeforeOver = false;
        yield return new WaitForSeconds(0.5f);
        yield return GGameEngine.Mono.StartCoroutine(DoJumpBasicAtk());
        yield return new WaitForSeconds(0.5f);
        mState = eState.Determine;
    }

    /// <summary>
    /// Element matchup: Bright and Dark count as Generation against each other, Fire beats Green,
    /// Green beats Water and Water beats Fire (Generation), and the reverse of each is Inhibition.
    /// For example, Water attacking Fire gives Generation, Water attacking Green gives Inhibition,
    /// and Fire attacking Fire or Bright attacking Water gives None.
    /// </summary>
    public static ePuzzleEleRelation GetRelation(PuzzleConst.eElement AtkEle, PuzzleConst.eElement AtkedEle)
    {
        if ((AtkEle == PuzzleConst.eElement.Bright && AtkedEle == PuzzleConst.eElement.Dark)
            || (AtkEle == PuzzleConst.eElement.Dark && AtkedEle == PuzzleConst.eElement.Bright))
        {
            return ePuzzleEleRelation.Generation;
        }
        else if (AtkEle == PuzzleConst.eElement.Green)
        {
            if (AtkedEle == PuzzleConst.eElement.Water)
                return ePuzzleEleRelation.Generation;
            else if (AtkedEle == PuzzleConst.eElement.Fire)
                return ePuzzleEleRelation.Inhibition;
        }
        else if (AtkEle == PuzzleConst.eElement.Water)
        {
            if (AtkedEle == PuzzleConst.eElement.Fire)
                return ePuzzleEleRelation.Generation;
            else if (AtkedEle == PuzzleConst.eElement.Green)
                return ePuzzleEleRelation.Inhibition;
        }
        else if (AtkEle == PuzzleConst.eElement.Fire)
        {
            if (AtkedEle == PuzzleConst.eElement.Green)
                return ePuzzleEleRelation.Generation;
            else if (AtkedEle == PuzzleConst.eElement.Water)
                return ePuzzleEleRelation.Inhibition;
        }

        return ePuzzleEleRelation.None;
    }
	
	/// <summary>
	/// Called from Update every frame in Determine. It only starts a step when the pending element
	/// differs from the last processed one, and EliminateEffect makes them equal and leaves
	/// Determine before its first yield, so one step starts per change.
	/// </summary>
	public static void DetermineLine()
	{
        if (mNowDetermineKind != mNextDetermineKind)
        {
            GGameEngine.Mono.StartCoroutine(EliminateEffect());
        }
	}

    /// <summary>
    /// One clearing step for mNextDetermineKind: it marks the state as Combo, clears every gem of
    /// that element, sends lights from the first cleared gem to each live pet of that element and
    /// records the combo. It then hands over to ChangeNextDetermineKind, which picks the next
    /// element or moves on to attacking.
    /// </summary>
    private static IEnumerator EliminateEffect()
    {
        byte iIdx = 0;
        // Starts at 1 and counts up per matched gem, so 3 matching gems give a combo of 4, and any
        // value above 1 means at least one gem matched.
        byte iCombo = 1;
        // Stores the first match as index + 1 so that 0 can mean "none yet". A first match at gem
        // 0 is stored as 1 and read back as iFirstIdx - 1.
        byte iFirstIdx = 0;
        bool lIsHaveEliPet = false;
        // Leaving Determine here stops DetermineLine from starting this step again on the next
        // frame.
        mState = eState.Combo;

        mNowDetermineKind = mNextDetermineKind;

        // The element is only cleared when at least one live pet on either side has it; otherwise
        // the board is left untouched and the sequence just advances.
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (mPetBtn[i].mElement == mNowDetermineKind
                && !mPetBtn[i].mbDie)
            {
                lIsHaveEliPet = true;
                break;
            }
        }
        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (mEnemyPet[i].mElement == mNowDetermineKind
                && !mEnemyPet[i].mbDie)
            {
                lIsHaveEliPet = true;
                break;
            }
        }
        if (!lIsHaveEliPet)
        {
            yield return GGameEngine.Mono.StartCoroutine(ChangeNextDetermineKind());
            yield break;
        }

        // Scans the whole board. A matched gem gets a clear effect and goes invisible, and
        // mNotEliminateNum drops once per gem; its element stays in mEleProperty, but each element
        // is processed only once per round.
        while (iIdx < mEleProperty.Length)
        {
            if (mEleProperty[iIdx] == mNowDetermineKind)
            {
                iCombo++;

                if (lIsHaveEliPet)
                {
                    GameObject lComboEff = null;
                    lComboEff = GameObject.Instantiate(mComboEff) as GameObject;
                    lComboEff.transform.parent = mEleSprite[iIdx].transform;
                    lComboEff.transform.localPosition = Vector3.zero;
                    lComboEff.transform.localScale = Vector3.one;
                    lComboEff.SetActive(true);

                    mEleSprite[iIdx].alpha = 0;
                }

                mNotEliminateNum--;
                if (iFirstIdx == 0)
                    iFirstIdx = (byte)(iIdx + 1);
            }

            iIdx++;
        }

        if (iCombo > 1)
        {
            // Sound IDs rise with each step in the round (4 for the first step, 5 for the second,
            // and so on).
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(((ushort)(4 + mDetermineSoundCount)), false, null));
            mDetermineSoundCount++;
            for (int i = 0; i < PuzzlePvP.MaxPet; i++)
            {
                if (PuzzlePvP.mPetBtn[i].mElement == mNowDetermineKind && !PuzzlePvP.mPetBtn[i].mbDie)
                {
                    PuzzlePvP.mAtkLight[i].mElement = mNowDetermineKind;
                    // Lights travel from the first cleared gem to the pet's slot on the left: x =
                    // -252, y = 340 - i*110, so pet 2 is at (-252, 120).
                    GGameEngine.Mono.StartCoroutine(PuzzlePvP.mAtkLight[i].DoBezierMove(mEleSprite[iFirstIdx - 1].transform.localPosition, new Vector3(-252, 340 - i * 110, 1), AtkLightTime));
                }
            }
            for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
            {
                if (PuzzlePvP.mEnemyPet[i].mElement == mNowDetermineKind && !PuzzlePvP.mEnemyPet[i].mbDie)
                {
                    // Enemy lights use pool indices 5–9 so they never share an instance with
                    // own-side lights, and they land on the right at x = 232.
                    PuzzlePvP.mAtkLight[i + 5].mElement = mNowDetermineKind;
                    GGameEngine.Mono.StartCoroutine(PuzzlePvP.mAtkLight[i + 5].DoBezierMove(mEleSprite[iFirstIdx - 1].transform.localPosition, new Vector3(232, 340 - i * 110, 1), AtkLightTime));
                }
            }
			
			// Waits for the light flight to finish before the combo is applied, so the values
			// change only once the lights arrive.
			yield return new WaitForSeconds(AtkLightTime);

            yield return GGameEngine.Mono.StartCoroutine(DoComboDouble(iCombo, mNowDetermineKind));
        }

		// Reached whether or not anything matched, so the sequence always advances after each
		// step.
		yield return GGameEngine.Mono.StartCoroutine(ChangeNextDetermineKind());
    }

    /// <summary>
    /// Decides what follows a clearing step. When the board is empty or Dark was just processed, it
    /// runs the attack phase; otherwise it sets the next element in the order Fire, Water, Green,
    /// Bright, Dark and returns to Determine.
    /// </summary>
    public static IEnumerator ChangeNextDetermineKind()
    {
        // After a step, mNextDetermineKind still equals the element just processed, so this test
        // is true right after the Dark step.
        if (mNotEliminateNum == 0 || mNextDetermineKind == PuzzleConst.eElement.Dark)
        {
            mState = eState.Attack;
            // Forced to 0 so that RoundInit's guard lets the next round through even when the
            // phase ended on Dark with gems still left.
            mNotEliminateNum = 0;

            yield return new WaitForSeconds(PuzzleConst.ElementDisappearTime);

            // The dark overlay appears between two disappear delays, before the skills and attacks
            // play.
            mBlackAlpha.SetActive(true);

            yield return new WaitForSeconds(PuzzleConst.ElementDisappearTime);
            // Setting both kinds to None tells RoundInit to load a fresh board and makes
            // DetermineLine idle until then.
            mNextDetermineKind = PuzzleConst.eElement.None;
            mNowDetermineKind = PuzzleConst.eElement.None;
            yield return GGameEngine.Mono.StartCoroutine(DoAddAtkSkill());
        }
        else
        {
            switch (mNextDetermineKind)
            {
                case PuzzleConst.eElement.Fire:
                    mNextDetermineKind = PuzzleConst.eElement.Water;
                    break;
                case PuzzleConst.eElement.Water:
                    mNextDetermineKind = PuzzleConst.eElement.Green;
                    break;
                case PuzzleConst.eElement.Green:
                    mNextDetermineKind = PuzzleConst.eElement.Bright;
                    break;
                case PuzzleConst.eElement.Bright:
                    mNextDetermineKind = PuzzleConst.eElement.Dark;
                    break;
                case PuzzleConst.eElement.Dark:
                    mNextDetermineKind = PuzzleConst.eElement.None;
                    break;
            }

            // Returning to Determine lets DetermineLine start the next element's step on the next
            // frame.
            mState = eState.Determine;
        }
    }

    /// <summary>
    /// Start-of-round step: adds one element point to every slot with a positive mNpcID on both
    /// sides. It completes synchronously and only starts a sound.
    /// </summary>
    public static IEnumerator DoJumpBasicAtk()
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(24, true, null));
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (mPetBtn[i].mNpcID > 0)
                mPetBtn[i].AddEleNum(1);
        }
        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (mEnemyPet[i].mNpcID > 0)
                mEnemyPet[i].AddEleNum(1);
        }

        yield break;
    }

    /// <summary>
    /// Applies the combo of one element to every slot of that element on both sides, with no mbDie
    /// check, and records it. Each pet has a single element and each element is processed once per
    /// round, so the stored value is that round's combo for the pet.
    /// </summary>
    public static IEnumerator DoComboDouble(byte iCombo, PuzzleConst.eElement aElement)
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(24, true, null));
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (PuzzlePvP.mPetBtn[i].mElement == aElement)
            {
                PuzzlePvP.mPetBtn[i].AddCombo(iCombo);
                PuzzlePvP.mPetCombo[i] = iCombo;
            }
        }
        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (PuzzlePvP.mEnemyPet[i].mElement == aElement)
            {
                PuzzlePvP.mEnemyPet[i].AddCombo(iCombo);
                PuzzlePvP.mEnemyCombo[i] = iCombo;
            }
        }

        yield break;
    }

    /// <summary>
    /// Plays a cut-in for each slot whose stored skill entry for this round is positive, own side
    /// first. If any skill fired, it then applies the effects by mHeroType, and finally starts
    /// DoAtk without waiting for it.
    /// </summary>
    public static IEnumerator DoAddAtkSkill()
    {
        bool bAddition = false;
        // String IDs looked up by a pet's HeroType (0–9) for the second line of the skill caption;
        // a HeroType of 10 or more would be out of range.
        ushort[] aSkillNameIdx = new ushort[10] { 0, 424, 425, 428, 426, 427, 428, 0, 0, 428 };
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            // Skill use is read from the battle record, not from the pet's rage counters.
            if (PuzzlePvP.mPvPBattleData.AllBattleInfo[mNowRound].AtkerSkillInfo[i] > 0)
            {
                // The slot's own skill animation finishes before its cut-in starts, and each
                // cut-in takes about 3 s, so several skills play one after another.
                yield return GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[i].DoUseSkill());

                rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(mPetBtn[i].mNpcID);
                if (aPetData != null)
                {
                    mUseSkillPetPic.mainTexture = GGameEngine.GameMgr.GetFigurePic(aPetData.Photo);
                    // Called after the portrait texture is replaced, so the texture it held before
                    // is no longer referenced and can be unloaded.
                    Resources.UnloadUnusedAssets();
                    if (mUseSkillPetPic.mainTexture != null)
                    {
                        // The portrait keeps the texture's pixel size scaled by SizeRate / 75: a
                        // 300×400 texture with SizeRate 75 stays 300×400, and with SizeRate 150 it
                        // becomes 600×800.
                        mUI.FindChild("BK_Line/Hero").gameObject.transform.localScale = new Vector3(mUseSkillPetPic.mainTexture.width * (aPetData.SizeRate / 75f), mUseSkillPetPic.mainTexture.height * (aPetData.SizeRate / 75f), 0);
                    }
                    // Own-side portraits slide in from the left (x = -1000) to the centre in 0.3
                    // s; enemy ones below come from x = +1000.
                    mUseSkillPetPic.LocalPostion(new Vector3(-1000, 120, -115));
                    mUseSkillPetPic.gameObject.SetActive(true);
                    TweenPosition.Begin(mUseSkillPetPic.gameObject, 0.3f, new Vector3(0, 120, -115));

                    // The caption is the skill name and then the type text wrapped in NGUI colour
                    // markup ([ffffff] … [-]) so that it shows in white.
                    mUseSkillName.text = "\n\n" + GLoadFileMgr.pPetSkillFile.GetSkillNameByID(aPetData.Skill_ID);
                    mUseSkillName.text += "\n\n" + "[ffffff]" + GLoadFileMgr.pStringsFile.GetTextByID(aSkillNameIdx[aPetData.HeroType]) + "[-]";

                    mUseSkillBgPic.SetActive(true);
                    mUseSkillEffect.SetActive(true);
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(102, false, null));
                    // The name appears one second after the portrait and effect, and the whole
                    // cut-in is hidden again two seconds later.
                    yield return new WaitForSeconds(1);

                    mUseSkillName.gameObject.SetActive(true);
                    yield return new WaitForSeconds(2);
                    mUseSkillBgPic.SetActive(false);
                    mUseSkillPetPic.gameObject.SetActive(false);
                    mUseSkillEffect.SetActive(false);
                    mUseSkillName.gameObject.SetActive(false);
                }

                bAddition = true;
            }
        }
        // Same cut-in sequence for the defending side.
        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (PuzzlePvP.mPvPBattleData.AllBattleInfo[mNowRound].DeferSkillInfo[i] > 0)
            {
                yield return GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[i].DoUseSkill());

                rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(mEnemyPet[i].mNpcID);
                if (aPetData != null)
                {
                    mUseSkillPetPic.mainTexture = GGameEngine.GameMgr.GetFigurePic(aPetData.Photo);
                    Resources.UnloadUnusedAssets();
                    if (mUseSkillPetPic.mainTexture != null)
                    {
                        mUI.FindChild("BK_Line/Hero").gameObject.transform.localScale = new Vector3(mUseSkillPetPic.mainTexture.width * (aPetData.SizeRate / 75f), mUseSkillPetPic.mainTexture.height * (aPetData.SizeRate / 75f), 0);
                    }
                    mUseSkillPetPic.LocalPostion(new Vector3(1000, 120, -115));
                    mUseSkillPetPic.gameObject.SetActive(true);
                    TweenPosition.Begin(mUseSkillPetPic.gameObject, 0.3f, new Vector3(0, 120, -115));

                    mUseSkillName.text = "\n\n" + GLoadFileMgr.pPetSkillFile.GetSkillNameByID(aPetData.Skill_ID);
                    mUseSkillName.text += "\n\n" + "[ffffff]" + GLoadFileMgr.pStringsFile.GetTextByID(aSkillNameIdx[aPetData.HeroType]) + "[-]";

                    mUseSkillBgPic.SetActive(true);
                    mUseSkillEffect.SetActive(true);
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(102, false, null));
                    yield return new WaitForSeconds(1);

                    mUseSkillName.gameObject.SetActive(true);
                    yield return new WaitForSeconds(2);
                    mUseSkillBgPic.SetActive(false);
                    mUseSkillPetPic.gameObject.SetActive(false);
                    mUseSkillEffect.SetActive(false);
                    mUseSkillName.gameObject.SetActive(false);
                }

                bAddition = true;
            }
        }

        // Effects are applied only after all cut-ins, so the combo values recorded earlier in the
        // round are used.
        if (bAddition)
        {
            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < PuzzlePvP.MaxPet; i++)
            {
                if (PuzzlePvP.mPvPBattleData.AllBattleInfo[mNowRound].AtkerSkillInfo[i] > 0)
                {
                    // Types 1 and 2 scale only the caster's attack (by 2 and 1.5), types 3, 6 and
                    // 9 scale every populated ally by 1.5, type 4 raises defence on all five
                    // slots, and type 5 heals the living allies. Other types do nothing here.
                    switch (PuzzlePvP.mPetBtn[i].mHeroType)
                    {
                        case 1:		//被攻
                            {
                                PuzzlePvP.mPetBtn[i].AddAtkSkill(mPetCombo[i], 2);
                            }
                            break;
                        case 3:		//火攻
                        case 9:		//地攻
                        case 6:		//風攻
                            {
                                // Each ally uses its own recorded combo, not the caster's.
                                for (int j = 0; j < PuzzlePvP.MaxPet; j++)
                                {
                                    if (PuzzlePvP.mPetBtn[j].mNpcID > 0)
                                    {
                                        PuzzlePvP.mPetBtn[j].AddAtkSkill(mPetCombo[j], 1.5f);
                                    }
                                }
                                break;
                            }
                        case 2:		//速攻
                            {
                                PuzzlePvP.mPetBtn[i].AddAtkSkill(mPetCombo[i], 1.5f);
                            }
                            break;
                        case 4:		//補防
                            {
                                for (int j = 0; j < PuzzlePvP.MaxPet; j++)
                                {
                                    // No mNpcID or death check, so empty and dead slots also
                                    // receive the defence boost.
                                    PuzzlePvP.mPetBtn[j].AddDefSkill(1.5f);
                                }
                            }
                            break;
                        case 5:		//補血
                            {
                                for (int j = 0; j < PuzzlePvP.MaxPet; j++)
                                {
                                    if (PuzzlePvP.mPetBtn[j].mbDie)
                                        continue;

                                    // The heal is 1.5 × the caster's defence, using mNewDef when
                                    // it is non-zero and mDef otherwise. For example, mDef 200
                                    // with mNewDef 0 heals each living ally by 300, and mNewDef
                                    // 250 heals by 375.
                                    if (PuzzlePvP.mPetBtn[i].mNewDef == 0)
                                    {
                                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[j].AddHeal((int)((float)((float)PuzzlePvP.mPetBtn[i].mDef * 1.5f))));
                                    }
                                    else
                                    {
                                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[j].AddHeal((int)((float)((float)PuzzlePvP.mPetBtn[i].mNewDef * 1.5f))));
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // Mirror of the effect switch for enemy skills, applied to enemy slots.
            for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
            {
                if (PuzzlePvP.mPvPBattleData.AllBattleInfo[mNowRound].DeferSkillInfo[i] > 0)
                {
                    switch (PuzzlePvP.mEnemyPet[i].mHeroType)
                    {
                        case 1:		//被攻
                            {
                                PuzzlePvP.mEnemyPet[i].AddAtkSkill(mEnemyCombo[i], 2);
                            }
                            break;
                        case 3:		//火攻
                        case 9:		//地攻
                        case 6:		//風攻
                            {
                                for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                                {
                                    if (PuzzlePvP.mEnemyPet[j].mNpcID > 0)
                                    {
                                        PuzzlePvP.mEnemyPet[j].AddAtkSkill(mEnemyCombo[j], 1.5f);
                                    }
                                }
                                break;
                            }
                        case 2:		//速攻
                            {
                                PuzzlePvP.mEnemyPet[i].AddAtkSkill(mEnemyCombo[i], 1.5f);
                            }
                            break;
                        case 4:		//補防
                            {
                                for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                                {
                                    PuzzlePvP.mEnemyPet[j].AddDefSkill(1.5f);
                                }
                            }
                            break;
                        case 5:		//補血
                            {
                                for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                                {
                                    if (PuzzlePvP.mEnemyPet[j].mbDie)
                                        continue;

                                    if (PuzzlePvP.mEnemyPet[i].mNewDef == 0)
                                    {
                                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[j].AddHeal((int)((float)((float)PuzzlePvP.mEnemyPet[i].mDef * 1.5f))));
                                    }
                                    else
                                    {
                                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[j].AddHeal((int)((float)((float)PuzzlePvP.mEnemyPet[i].mNewDef * 1.5f))));
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // Short pause so the boosts and heals show before the attacks begin.
            yield return new WaitForSeconds(0.4f);
        }

        // Started without a yield, so this coroutine ends here while DoAtk runs on its own and
        // moves the state on to RoundInit when it finishes.
        GGameEngine.Mono.StartCoroutine(PuzzlePvP.DoAtk());

        yield break;
    }

    /// <summary>
    /// Attack phase: the attacking team strikes first, then deaths and low-HP warnings are shown on
    /// the defenders; the defending team then strikes back and the same checks run on the
    /// attackers. It ends by setting RoundInit.
    /// </summary>
    public static IEnumerator DoAtk(bool iSkill = false, byte iDef = 0, bool iPrecent = false, bool iNoRelation = false)
    {
        float aWaitTime = 0;
        bool aIsHaveDie = false;
        // Target entries for this round: 6 means all enemies, 1–5 pick one slot (stored as index
        // 0–4), and 0 means no attack. Only slots with a pending hit get their target data set
        // here.
        for (int i = 0; i < MaxPet; i++)
        {
            if (mPetBtn[i].mNewHit != 0)
            {
                if (mPvPBattleData.AllBattleInfo[mNowRound].AtkerTargetInfo[i] == 6)
                {
                    mPetBtn[i].mAtkData.AllAtk = true;
                }
                else
                {
                    mPetBtn[i].mAtkData.AtkIdx = mPvPBattleData.AllBattleInfo[mNowRound].AtkerTargetInfo[i]-1;
                }
            }
        }
        // Any slot with a positive target entry attacks, and each attack waits AtkLightTime + 0.1
        // = 0.3 s before the next one starts, so attacks are staggered.
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (mPvPBattleData.AllBattleInfo[mNowRound].AtkerTargetInfo[i] > 0)
            {
                PuzzlePvP.mPetBtn[i].AtkEmeny(iDef, iPrecent, iNoRelation);
                GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[i].PlayAtkEmeny(iSkill));
                GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[i].AttackBackground());
                aWaitTime = 1;
                // aWaitTime becomes 1 as soon as one slot attacks, which adds the one-second pause
                // after the loop; with no attackers there is no pause.
                yield return new WaitForSeconds(AtkLightTime + 0.1f);

                if (PuzzlePvP.mPetBtn[i].mAtkData.AllAtk)
                {
                    for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                    {
                        iTween.ShakePosition(PuzzlePvP.mEnemyPet[j].gameObject, iTween.Hash("islocal", true, "x", 5f, "time", 1.0f, "delay", 0.2f));
                    }
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(Puzzle.mAttackSoundTable[(byte)mPetBtn[i].mElement], true, null));
                }
                else
                {
                    int aAtkIdx = PuzzlePvP.mPetBtn[i].mAtkData.AtkIdx;
                    // An index of -1 skips both the shake and the HP bar update for this attacker.
                    if (aAtkIdx == -1)
                        continue;
                    iTween.ShakePosition(PuzzlePvP.mEnemyPet[aAtkIdx].gameObject, iTween.Hash("islocal", true, "x", 5f, "time", 1.0f, "delay", 0.2f));
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(Puzzle.mAttackSoundTable[(byte)mPetBtn[i].mElement], true, null));
                }

                // Animates the HP bars of whoever was hit: one enemy, or all five when AllAtk is
                // set.
                if (!mPetBtn[i].mAtkData.AllAtk)
                    GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[PuzzlePvP.mPetBtn[i].mAtkData.AtkIdx].MoveBlood());
                else
                {
                    for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                    {
                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[j].MoveBlood());
                    }
                }
            }
        }
        // Lets the hit animations and HP bars finish before the death checks read the result.
        yield return new WaitForSeconds(aWaitTime);

        // Pending hits of the attacking side are cleared so the next round starts without them.
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (PuzzlePvP.mPetBtn[i].mNpcID > 0)
            {
                PuzzlePvP.mPetBtn[i].mNewHit = 0;
            }
        }
        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (PuzzlePvP.mEnemyPet[i].mNpcID > 0)
            {
                // A dead enemy gets its death sprite shown once and its warning sprite hidden;
                // aIsHaveDie is set only for a slot whose death sprite was not yet shown, so the
                // sound plays only for new deaths.
                if (PuzzlePvP.mEnemyPet[i].mbDie)
                {
                    PuzzlePvP.mEnemyPet[i].mNewHit = 0;
                    if (!PuzzlePvP.mEnemyPet[i].mDieSprite.activeSelf)
                    {
                        PuzzlePvP.mEnemyPet[i].mDieSprite.SetActive(true);
                        aIsHaveDie = true;
                    }
                    if (PuzzlePvP.mEnemyPet[i].mDyingSprite.activeSelf)
                    {
                        PuzzlePvP.mEnemyPet[i].mDyingSprite.SetActive(false);
                    }
                }
                else if (PuzzlePvP.mEnemyPet[i].mBlood.sliderValue <= 0.2f)
                {
                    // A living enemy with the HP slider at or below 0.2 gets a warning sprite that
                    // flashes by ping-ponging alpha to 0 over 0.3 s.
                    PuzzlePvP.mEnemyPet[i].mDyingSprite.SetActive(true);
                    TweenAlpha.Begin(PuzzlePvP.mEnemyPet[i].mDyingSprite.gameObject, 0.3f, 0);
                    PuzzlePvP.mEnemyPet[i].mDyingSprite.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
                }
            }
        }
        // The death sound plays at most once per side per attack phase and is awaited before the
        // counterattack.
        if (aIsHaveDie)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(103, false, null));
            aIsHaveDie = false;
        }

        // The defending side now sets up targets from DeferTargetInfo, using the same encoding as
        // above, and attacks the own side.
        for (int i = 0; i < MaxEmeny; i++)
        {
            if (mEnemyPet[i].mNewHit != 0)
            {
                if (mPvPBattleData.AllBattleInfo[mNowRound].DeferTargetInfo[i] == 6)
                {
                    mEnemyPet[i].mAtkData.AllAtk = true;
                }
                else
                {
                    mEnemyPet[i].mAtkData.AtkIdx = mPvPBattleData.AllBattleInfo[mNowRound].DeferTargetInfo[i] - 1;
                }
            }
        }

        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (mPvPBattleData.AllBattleInfo[mNowRound].DeferTargetInfo[i] > 0)
            {
                PuzzlePvP.mEnemyPet[i].AtkEmeny(iDef, iPrecent, iNoRelation);
                GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[i].PlayAtkEmeny(iSkill));
                GGameEngine.Mono.StartCoroutine(PuzzlePvP.mEnemyPet[i].AttackBackground());
                aWaitTime = 1;
                yield return new WaitForSeconds(AtkLightTime + 0.1f);

                if (PuzzlePvP.mEnemyPet[i].mAtkData.AllAtk)
                {
                    for (int j = 0; j < PuzzlePvP.MaxPet; j++)
                    {
                        iTween.ShakePosition(PuzzlePvP.mPetBtn[j].gameObject, iTween.Hash("islocal", true, "x", 5f, "time", 1.0f, "delay", 0.2f));
                    }
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(Puzzle.mAttackSoundTable[(byte)mEnemyPet[i].mElement], true, null));
                }
                else
                {
                    int aAtkIdx = PuzzlePvP.mEnemyPet[i].mAtkData.AtkIdx;
                    if (aAtkIdx == -1)
                        continue;
                    iTween.ShakePosition(PuzzlePvP.mPetBtn[aAtkIdx].gameObject, iTween.Hash("islocal", true, "x", 5f, "time", 1.0f, "delay", 0.2f));
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(Puzzle.mAttackSoundTable[(byte)mEnemyPet[i].mElement], true, null));
                }

                if (!mEnemyPet[i].mAtkData.AllAtk)
                    GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[PuzzlePvP.mEnemyPet[i].mAtkData.AtkIdx].MoveBlood());
                else
                {
                    for (int j = 0; j < PuzzlePvP.MaxEmeny; j++)
                    {
                        GGameEngine.Mono.StartCoroutine(PuzzlePvP.mPetBtn[j].MoveBlood());
                    }
                }
            }
        }

        // Same settle pause as for the first side, then defender hits are cleared and the own side
        // is checked for deaths.
        yield return new WaitForSeconds(aWaitTime);

        for (int i = 0; i < PuzzlePvP.MaxEmeny; i++)
        {
            if (PuzzlePvP.mEnemyPet[i].mNpcID > 0)
            {
                PuzzlePvP.mEnemyPet[i].mNewHit = 0;
            }
        }
        for (int i = 0; i < PuzzlePvP.MaxPet; i++)
        {
            if (PuzzlePvP.mPetBtn[i].mNpcID > 0)
            {
                if (PuzzlePvP.mPetBtn[i].mbDie)
                {
                    PuzzlePvP.mPetBtn[i].mNewHit = 0;
                    if (!PuzzlePvP.mPetBtn[i].mDieSprite.activeSelf)
                    {
                        PuzzlePvP.mPetBtn[i].mDieSprite.SetActive(true);
                        aIsHaveDie = true;
                    }
                    if (PuzzlePvP.mPetBtn[i].mDyingSprite.activeSelf)
                    {
                        PuzzlePvP.mPetBtn[i].mDyingSprite.SetActive(false);
                    }
                }
                else if (PuzzlePvP.mPetBtn[i].mBlood.sliderValue <= 0.2f)
                {
                    PuzzlePvP.mPetBtn[i].mDyingSprite.SetActive(true);
                    TweenAlpha.Begin(PuzzlePvP.mPetBtn[i].mDyingSprite.gameObject, 0.3f, 0);
                    PuzzlePvP.mPetBtn[i].mDyingSprite.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
                }
            }
        }
        if (aIsHaveDie)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(103, false, null));
            aIsHaveDie = false;
        }

        // Handing over to RoundInit lets Update load the next board or end the battle.
        mState = eState.RoundInit;

        yield break;
    }

    /// <summary>
    /// Ending: shows the win effect when Winner is 1, otherwise the fail effect, plays the matching
    /// sound, then closes the battle menus, opens the main UI, waits for it to finish initialising
    /// and opens the reward menu on top.
    /// </summary>
    private static IEnumerator DoShowEnding()
    {
        mState = eState.ShowEnding;
        // Any earlier result effect is freed first, so only one exists.
        if (mClearText != null)
        {
            mClearText.Free();
            mClearText = null;
        }
        if(mPvPBattleData.Winner == 1)
        {
            mClearText = new TActor(MonoSingleton<RMS>.Inst.ResLoad("Eff_win"));
        }
        else
        {
            mClearText = new TActor(MonoSingleton<RMS>.Inst.ResLoad("Eff_fail"));
        }
        mClearText.Transform.parent = mUI.transform;
        mClearText.Transform.localPosition = new Vector3(0, 300, -20);
        mClearText.Transform.localScale = Vector3.one;
        mClearText.bHidden = false;
        // The effect starts at 3× scale and tweens to half of that (1.5×) in 0.1 s, which gives it
        // a slam-in look.
        mClearText.Scale = mClearText.Scale * 3;

        TweenScale.Begin(mClearText.m_GameObject, 0.1f, mClearText.Scale / 2);
        yield return new WaitForSeconds(0.5f);
        if (mPvPBattleData.Winner == 1)
        {
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(104, false, null));
        }
        else
        {
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(105, false, null));
        }

        // The message box opens before the menus are removed, which covers the change of screens.
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenLoginMessageBox(false, true, -50));
        GGUIController.RemoveAllMenu();
        yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "NewMainUI", new OpenMenuEvent(GNewMainUI.Finish_OpenMenu_Clear), new CloseMenuEvent(GNewMainUI.Free)));
        // PvPReward is opened only after the main UI reports it has finished, so the reward menu
        // sits on top of it.
        while (!GNewMainUI.mIsInitOver)
            yield return new WaitForEndOfFrame();

        yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "PvPReward", new OpenMenuEvent(PvPReward.Finish_OpenMenu), new CloseMenuEvent(PvPReward.Free)));
        yield break;
    }

    /// <summary>
    /// Must be called once per frame from outside. It only starts or continues phases; the
    /// coroutines do the work and move mState on, and the states not listed here do nothing.
    /// </summary>
    public static void Update()
	{
        // Before init finishes, the arrays the phases use are not yet built.
        if (!mIsInitOver)
            return;

		switch (mState)
		{
			case eState.none:
                {
                    break;
                }

            // The intro coroutine is started once, because BeforeDetermine sets mIsBeforeOver
            // immediately.
            case eState.BeforeDetermine:
                {
                    if (mIsBeforeOver)
                        break;

                    GGameEngine.Mono.StartCoroutine(BeforeDetermine());
                }
                break;

            // Started on every frame in this state; RoundInit's own guard on mNotEliminateNum
            // keeps the extra calls from doing anything.
            case eState.RoundInit:
                {
                    GGameEngine.Mono.StartCoroutine(RoundInit());
                    break;
                }

			// Runs each frame; DetermineLine starts a new step only when the pending element has
			// changed.
			case eState.Determine:
				{
					DetermineLine();
				}
				break;

			// Combo, Attack, ShowEnding and Prize are held by a running coroutine, which sets the
			// next state itself.
			case eState.Combo:
				break;

			case eState.Attack:
				break;

            case eState.ShowEnding:
                break;

            case eState.Prize:
                break;
		}
	}
	
	/// <summary>
	/// Destroys the battle objects and nulls the static references so that a later Init builds
	/// everything from scratch. Each array is checked for null first, so calling it before init or
	/// twice does nothing harmful.
	/// </summary>
	public static void Free()
	{
        if (mComboEff != null)
        {
            GameObject.Destroy(mComboEff);
            mComboEff = null;
        }

        // Destroying the menu root also takes down the objects parented under it; the arrays below
        // are still walked so their references are cleared.
        if (mUI != null)
        {
            GameObject.Destroy(mUI);
            mUI = null;
        }

        if (mEleSprite != null)
        {
            for (int i = 0; i < mEleSprite.Length; i++)
            {
                GameObject.Destroy(mEleSprite[i]);
                mEleSprite[i] = null;
            }
            mEleSprite = null;
        }

        if (mEleObj != null)
        {
            for (int i = 0; i < mEleObj.Length; i++)
            {
                GameObject.Destroy(mEleObj[i]);
                mEleObj[i] = null;
            }
            mEleObj = null;
        }

        if (mAtkLightBalls != null)
        {
            for (int i = 0; i < mAtkLightBalls.Length; i++)
            {
                GameObject.Destroy(mAtkLightBalls[i]);
                mAtkLightBalls[i] = null;
            }
            mAtkLightBalls = null;
        }

        if (mAtkLightObj != null)
        {
            for (int i = 0; i < mAtkLightObj.Length; i++)
            {
                GameObject.Destroy(mAtkLightObj[i]);
                mAtkLightObj[i] = null;
            }
            mAtkLightObj = null;
        }

        if (mAtkLight != null)
        {
            for (int i = 0; i < mAtkLight.Length; i++)
            {
                GameObject.Destroy(mAtkLight[i]);
                mAtkLight[i] = null;
            }
            mAtkLight = null;
        }

        if (mAtkLightEffects != null)
        {
            for (int i = 0; i < mAtkLightEffects.Length; i++)
            {
                GameObject.DestroyObject(mAtkLightEffects[i]);
                mAtkLightEffects[i] = null;
            }
            mAtkLightEffects = null;
        }

        if (mPetBtnObj != null)
        {
            for (int i = 0; i < mPetBtnObj.Length; i++)
            {
                GameObject.DestroyObject(mPetBtnObj[i]);
                mPetBtnObj[i] = null;
            }
            mPetBtnObj = null;
        }

        if (mEnemyBtnObj != null)
        {
            for (int i = 0; i < mEnemyBtnObj.Length; i++)
            {
                GameObject.DestroyObject(mEnemyBtnObj[i]);
                mEnemyBtnObj[i] = null;
            }
            mEnemyBtnObj = null;
        }
        // The result effect is released through its TActor wrapper rather than being destroyed
        // directly.
        if (mClearText != null)
        {
            mClearText.Free();
        }

        if (mUseSkillEffect != null)
        {
            GameObject.Destroy(mUseSkillEffect);
            mUseSkillEffect = null;
        }
	}
}
