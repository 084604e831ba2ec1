/*
 * Drives one pet card in an NGUI list: it fills the card's sprites, head texture and level label
 * from the pet table, and computes the pet's HP, attack and recovery. The eight-argument
 * SetNpcAttr, ClearIconPic and SetQuestionMark each call Init first, which finds the overlay
 * children that the Set* toggles and the coroutines later rely on. OnEnable and Update start three
 * looping coroutines that blink the level/egg label, the protection and New marks, and the in-use
 * mark. Each coroutine raises its own flag on entry and drops it when its loop ends, so Update
 * starts it again only after it has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GSTRUCT;

public class PetAttr : MonoBehaviour
{
    #region 類別成員
    #region 公開成員
    /// <summary>
    /// Row key into GLoadFileMgr.pPetFile; the stat getters, SetNpcAttr and the ItemID label all
    /// look the record up by this value.
    /// </summary>
    public ushort mNpcID;
    public byte mLv = 1;           //等級
    /// <summary>
    /// Egg counts add a fixed bonus per egg in the stat getters (10 HP, 5 attack, 3 recovery) and
    /// are summed for the "+N" label.
    /// </summary>
    public byte mHPEgg;
    public byte mAtkEgg;
    public byte mRecEgg;           //強化蛋
    public UIAtlas mAtlas;         //圖集

    //疊卡子母値
    public byte mHPEggPlus;           
    public byte mAtkEggPlus;
    public byte mRecEggPlus;          //強化蛋子母値
    #endregion
    #region 私有成員
   
    // eg: Form > Container(表單容器) > Win_Left_Window(產品欄) > Pet(資料容器) 》Sprite圖
    // [Note 複合]  Mark_Pet_CardFrame： 夥伴卡片外框
    private ePetShowKind mKind;     //顯示等級或顯示加蛋值
    /// <summary>
    /// True while ShowStatus runs, so Update does not start a second copy each frame.
    /// </summary>
    private bool mbStatus;          //開關顯示(等級、加蛋値)
    private GameObject mLvObj;      //Sprite_Lv 
    private GameObject mBlankObj;   //Sprite_CardFrame (透明度圖層)
    private GameObject mUseObj;     //Sprite_Use (正在使用中的小幫手)
    private GameObject mNumber;     //Number
    private GameObject mProtectionObj;//保護Sprite
    /// <summary>
    /// Ten sprite names indexed by a single decimal digit in SetNumber.
    /// </summary>
    private static string[] mNumberTable = new string[] {"hero_number__010","hero_number__01","hero_number__02", "hero_number__03","hero_number__04","hero_number__05",
                                        "hero_number__06", "hero_number__07","hero_number__08", "hero_number__09"  };
    private GameObject mNewObj;
    /// <summary>
    /// True while ShowProtection runs; it guards Update the same way mbStatus does.
    /// </summary>
    private bool mProtection;       //開關顯示(鎖、NEW圖)
    private bool mUseStatus;        //開關顯示(正在使用中的小幫手)
    /// <summary>
    /// Cached level text that ShowStatus and the None show kind put back after showing other
    /// values.
    /// </summary>
    private string mLvText = string.Empty;  //等級文字
    private UILabel mLvLabel;      //等級標籤
    private Color mLvColor;        //等級顏色
    #endregion
    #endregion
    #region Unity制式函式
    void Start()
    {
    }
    void Update()
    {
        //等級顯示開關
        if ( mKind == ePetShowKind.Lv 
            && false == mbStatus 
            && true == transform.gameObject.activeSelf)
        {
            StopCoroutine("ShowStatus");
            StartCoroutine(ShowStatus());
        }

        //保護圖層開關
        if (false == mProtection && true == transform.gameObject.activeSelf)
        {
            StopCoroutine("ShowProtection");
            StartCoroutine(ShowProtection());
        }
    
        //夥伴使用中圖層開關
        if (false == mUseStatus && true == transform.gameObject.activeSelf)
        {
            StopCoroutine("ShowUseStatus");
            StartCoroutine(ShowUseStatus());
        }
    }
    #endregion
    #region 私有函式
    /// <summary>
    /// Locates the overlay children and hides each one in order: blank, use, number, protection,
    /// then New. It returns early as soon as Blank_Sprite is absent, so on a card without that
    /// child every later field stays unset and the Set* toggles do nothing.
    /// </summary>
    private void Init()
    {
        if(transform.FindChild("Blank_Sprite") == null)
            return;
        //透明度圖層
        mBlankObj = transform.FindChild("Blank_Sprite").gameObject;
        if(mBlankObj == null)
            return;
        mBlankObj.SetActive(false);

        //夥伴使用中圖層
        mUseObj = this.transform.FindChild("Use_Sprite").gameObject;
        if(mUseObj == null)
            return;
        mUseObj.SetActive(false);
  
        //數值圖層
        mNumber = this.transform.FindChild("Number").gameObject;
        if(mNumber == null)
            return;
        mNumber.SetActive(false);

        //保護開關
        mProtectionObj = this.transform.FindChild("Protection_Sprite").gameObject;
        if(mProtectionObj == null)
            return;
        mProtectionObj.SetActive(false);

        //是否NEW的夥伴圖層
        mNewObj = this.transform.FindChild("New_Sprite").gameObject;
        if(mNewObj == null)
            return;
        mNewObj.SetActive(false);
    }
    /// <summary>
    /// set the role's position
    /// </summary>
    public void SetPosition(float iX, float iY)
    {
        // z is forced to 0, so any depth the card had before is dropped.
        this.transform.localPosition = new Vector3(iX, iY, 0f);
    }
    /// <summary>
    /// Note!效能明顯較低, 尤其需要先前destroy 與 reset component   
    /// 此函式加載較慢原因為destroy物件後, 再FindChild將耗費 3~5 MS處理時間
    /// </summary>
    public void SetNpcAttr(float iX, float iY, ushort iNpcID, byte iLv,
        byte iHPEgg, byte iAtkEgg, byte iRecEgg)
    {
        // Only stores the values and hides the use overlay; it does not call Init or rebuild
        // sprites, texture or label, so the card looks unchanged until another call redraws it.
        this.mNpcID = iNpcID;
        this.mLv = iLv;
        this.mHPEgg = iHPEgg;
        this.mAtkEgg = iAtkEgg;
        this.mRecEgg = iRecEgg;
        SetUse(false);

    }
    public void SetNpcAttr(float iX, float iY, ushort iNpcID, byte iLv,
                            byte iHPEgg, byte iAtkEgg, byte iRecEgg, UIAtlas iAtlas)
    {
        this.mNpcID = iNpcID;
        this.mLv = iLv;
        this.mHPEgg = iHPEgg;
        this.mAtkEgg = iAtkEgg;
        this.mRecEgg = iRecEgg;
        this.mAtlas = iAtlas;
        SetUse(false);
        // Init must run before anything else touches the overlays; SetUse just above acts only on
        // an overlay already found by an earlier Init.
        Init();
        SetPosition(iX, iY);

        // A missing record stops the redraw here, after the fields, overlays and position have
        // already been reset.
        rPetType lRecord = GLoadFileMgr.pPetFile.GetRecordByID(this.mNpcID);
        if (lRecord == null)
        {
            Debug.LogWarning(mNpcID + " is Not Found, Please Check Pet.txt");
            return;
        }

  
        //Attr背景
        GameObject lObj = transform.FindChild(@"Attr/Attr_Sprite").gameObject;
        if (lObj == null)
            return;
        lObj.LocalPostion(new Vector3(0f, 0f, -4f));

        UISprite lSprite = lObj.GetComponent<UISprite>();
        if (lSprite == null)
            return;

        // MainProperty is 1-based into Puzzle's tables: property 1 uses entry 0; 0 leaves the
        // sprite as it was.
        if (lRecord.MainProperty > 0)
            lSprite.spriteName = Puzzle.mBackGroundTable[lRecord.MainProperty - 1];


        //夥伴屬性背景圖(底部暗色版)
        GameObject lBlackObj = transform.FindChild(@"Black/Sprite (Share_Box_black_01a)").gameObject;
        if (lBlackObj == null)
            return;
        lSprite = lBlackObj.GetComponent<UISprite>();
        if (lSprite == null)
            return;
        // Same 1-based lookup, applied as a tint to the dark bottom layer rather than as a sprite
        // name.
        if (lRecord.MainProperty > 0)
            lSprite.color = Puzzle.mBackGroundColorTable[lRecord.MainProperty - 1];


        //頭像
        GameObject lHeadObj = transform.FindChild(@"Head/Head_Sprite").gameObject;
        if (lHeadObj == null)
            return;
        UITexture lTexture = lHeadObj.GetComponent<UITexture>();
        if (lTexture == null)
            return;
        // The shader is set before the texture so the head icon draws with alpha.
        lTexture.shader = Shader.Find("Unlit/Transparent Colored");
        lTexture.mainTexture = GGameEngine.GameMgr.GetTextureIconByName
                               (lRecord.Icon);
                               

        //Lv. 
        mLvObj = this.transform.FindChild("Lv_Label").gameObject;
        if (mLvObj == null)
            return;
        mLvObj.SetActive(true);
        mLvObj.LocalPostion(new Vector3(mLvObj.transform.localPosition.x, 
                                        mLvObj.transform.localPosition.y, -10f));
        mLvLabel = mLvObj.GetComponent<UILabel>();
        if (mLvLabel == null)
            return;
        mLvLabel.text = string.Empty;
        mLvColor = Color.white;
        // A level of 0 leaves the label empty and mLvText as it was. Otherwise the text is string
        // 1 followed by the level; for example, level 7 of a max-30 pet gives string 1 plus "7" in
        // white. At or above MaxLV it gives strings 1 and 2 in yellow.
        if (mLv > 0) //等級文字Lv. 
        {
            if (mLv >= lRecord.MaxLV)//MAX
			{
				mLvText = GLoadFileMgr.pStringsFile.GetTextByID(1) + GLoadFileMgr.pStringsFile.GetTextByID(2);
                mLvColor = Color.yellow;
			}
            else//不足MAX
			{
				mLvText = GLoadFileMgr.pStringsFile.GetTextByID(1) + mLv;
			}

            mLvLabel.text = mLvText;
            mLvLabel.color = mLvColor;
        }
    }
    /// <summary>
    /// 疊卡子母等數值
    /// </summary>
    /// <param name="iHPEggPlus">HP</param>
    /// <param name="iAtkEggPlus">atk</param>
    /// <param name="iRecEggPlus">rec</param>
    public void SetPlusAttr(byte iHPEggPlus, byte iAtkEggPlus, byte iRecEggPlus)
    {
        this.mHPEggPlus = iHPEggPlus;
        this.mAtkEggPlus = iAtkEggPlus;
        this.mRecEggPlus = iRecEggPlus;
    }
    /// <summary>
    /// Clear Pet Atlas
    /// </summary>
    public void ClearIconPic()
    {
        // Zeroes the identity and egg fields, but not the plus values, so later stat getters fall
        // back to the not-found defaults.
        mNpcID = 0;
        mLv = 0;
        mHPEgg = 0;
        mAtkEgg = 0;
        mRecEgg = 0;
        mAtlas = null;
        // Init hides the overlays and finds mNumber, which the next line uses directly.
        Init();

        //set Number to false
        mNumber.SetActive(false);
        SetProtection(false);
        SetLvActive(false);
        SetNew(false);
        //clear head icon
        GameObject lObj = transform.FindChild(@"Head/Head_Sprite").gameObject;
        if (lObj == null)
            return;

        UITexture lTexture = lObj.GetComponent<UITexture>();
        if (lTexture == null)
            return;
     
        
        //清除UITexture 再掛上防呆用UITexture
        DestroyImmediate(lTexture);
        lObj.AddComponent<UITexture>();
        
        //clear Attr
        GameObject lAttrObj = transform.FindChild(@"Attr/Attr_Sprite").gameObject;
        if (lAttrObj == null)
            return;
        UISprite lSprite = lAttrObj.GetComponent<UISprite>();
        if (lSprite == null)
            return;
        lSprite.spriteName = "Share_nouse_01a";

        //clear Eggs
        GameObject lEggObj = transform.FindChild("Egg_Label").gameObject;
        UILabel lLabel = lEggObj.GetComponent<UILabel>();
        if (lLabel == null)
            return;
        lLabel.text = string.Empty;

        //'等級字
        mLvObj = this.transform.FindChild("Lv_Label").gameObject;
        if (mLvObj == null)
            return;
        lLabel = mLvObj.GetComponent<UILabel>();
        if (lLabel == null)
            return;
        lLabel.text = string.Empty;
        mLvText = string.Empty;
    }
    /// <summary>
    /// Turns the card into an unknown slot: the unknown background, an empty head texture and an
    /// active but empty level label. The stored pet fields are kept.
    /// </summary>
    public void SetQuestionMark()
    {
        SetUse(false);
        SetProtection(false);
        Init();

        //背景改為未知圖
        GameObject lAttrObj = transform.FindChild(@"Attr/Attr_Sprite").gameObject;
        if (lAttrObj == null)
            return;
        UISprite lSprite = lAttrObj.GetComponent<UISprite>();
        if (lSprite == null)
            return;
        lSprite.spriteName = "Share_unknow_01a";

        //夥伴屬性背景圖(底部暗色版)
        GameObject lBlackObj = transform.FindChild(@"Black/Sprite (Share_Box_black_01a)").gameObject;
        if (lBlackObj == null)
            return;
        lSprite = lBlackObj.GetComponent<UISprite>();
        if (lSprite == null)
            return;

        //clear head icon
        GameObject lObj = transform.FindChild(@"Head/Head_Sprite").gameObject;
        if (lObj == null)
            return;

        UITexture lTexture = lObj.GetComponent<UITexture>();
        if (lTexture == null)
            return;

        //清除UITexture 再掛上防呆用UITexture
        DestroyImmediate(lTexture);
        lObj.AddComponent<UITexture>();



        //'等級字
        mLvObj = this.transform.FindChild("Lv_Label").gameObject;
        if (mLvObj == null)
            return;
        mLvObj.SetActive(true);
        mLvLabel = mLvObj.GetComponent<UILabel>();
        if (mLvLabel == null)
            return;
        mLvLabel.text = string.Empty;
        mLvColor = Color.white;
    }
    #region Menber Functions
    private IEnumerator ShowStatus()
    {
        // Set before any yield, so Update sees the coroutine as running from its first frame.
        mbStatus = true;

        if (mLvObj == null)
            yield break;
        mLvObj.SetActive(true);
        mLvObj.GetComponent<UILabel>().alpha = 1.0f;

        // With no eggs the loop breaks at once and the coroutine ends in the same frame; Update
        // then starts it again on the next frame.
        while (ePetShowKind.Lv == mKind)
        {
            if ((mAtkEgg + mHPEgg + mRecEgg) == 0)
                break;

            // One cycle lasts about 4 s. The level shows for 1 s and fades out over 0.5 s, then
            // "+N" in yellow fades in and holds for 1 s. For example, eggs 2, 3 and 1 give "+6".
            // It then fades out and the level text fades back in. The repeated mKind checks end
            // the cycle as soon as the show kind changes.
            if (mLvObj.activeSelf)
            {
                if (ePetShowKind.Lv != mKind) break;
                mLvLabel.text = mLvText;
                mLvLabel.color = mLvColor;
                yield return new WaitForSeconds(1.0f);
                if (ePetShowKind.Lv != mKind) break;
                TweenAlpha.Begin(mLvObj, 0.5f, 0f);
                if (ePetShowKind.Lv != mKind) break;
                yield return new WaitForSeconds(0.5f);
                if (ePetShowKind.Lv != mKind) break;
                if ((mAtkEgg + mHPEgg + mRecEgg) > 0)
                {
                    mLvLabel.text = "+" + (mAtkEgg + mHPEgg + mRecEgg).ToString();
                    mLvLabel.color = Color.yellow;
                }
                TweenAlpha.Begin(mLvObj, 0.5f, 1f);
                yield return new WaitForSeconds(1.0f);
                if (ePetShowKind.Lv != mKind) break;
                TweenAlpha.Begin(mLvObj, 0.5f, 0f);
                if (ePetShowKind.Lv != mKind) break;
                yield return new WaitForSeconds(0.5f);
                if (ePetShowKind.Lv != mKind) break;
                mLvLabel.text = mLvText;
                mLvLabel.color = mLvColor;
                TweenAlpha.Begin(mLvObj, 0.5f, 1f);
                if (ePetShowKind.Lv != mKind) break;
            }
            else
                yield return null;

        }
        // Whatever fade was cut short, the label is left fully opaque on exit.
        mLvObj.GetComponent<UILabel>().alpha = 1.0f;
        mbStatus = false;
    }
    private IEnumerator ShowProtection()
    {
        mProtection = true;

        if(mProtectionObj == null)
            yield break;
        if(mNewObj == null)
            yield break;
        if (mProtectionObj.activeSelf)
            mProtectionObj.GetComponent<UISprite>().alpha = 1.0f;
        if (mNewObj.activeSelf)
            mNewObj.GetComponent<UISprite>().alpha = 1.0f;

        // The protection mark blinks in a 3.5 s cycle: 1 s visible, then a 0.5 s fade-out inside a
        // 2.5 s wait, then a fade back in. The loop ends only when the protection object is
        // hidden.
        while (true)
        {
            if (false == mProtectionObj.activeSelf)
                break;

            yield return new WaitForSeconds(1.0f);

            if (mProtectionObj.activeSelf)
                TweenAlpha.Begin(mProtectionObj, 0.5f, 0f);
            yield return new WaitForSeconds(2.5f);

            if(mProtectionObj.activeSelf)
                TweenAlpha.Begin(mProtectionObj, 0.5f, 1f);
        }
        // The New mark starts blinking only after the protection loop has ended, so a card showing
        // both blinks only the protection mark.
        while (true)
        {
            if (false == mNewObj.activeSelf)
                break;

            yield return new WaitForSeconds(1.0f);

            if (mNewObj.activeSelf)
                TweenAlpha.Begin(mNewObj, 0.5f, 0f);
            yield return new WaitForSeconds(2.5f);

            if (mNewObj.activeSelf)
                TweenAlpha.Begin(mNewObj, 0.5f, 1f);
        }

        mProtection = false;
    }
    private IEnumerator ShowUseStatus()
    {
        mUseStatus = true;

        if(mUseObj == null)
            yield break;
 
        if(mUseObj.activeSelf)
            mUseObj.GetComponent<UISprite>().alpha = 1.0f;

        // The in-use mark blinks in about a 3.5 s cycle: 1 s visible, a fade-out, 2 s off, then
        // 0.5 s more before it fades back in.
        while (true)
        {
            if(false == mUseObj.activeSelf)
                break;

            if (mUseObj.activeSelf)
            {
                yield return new WaitForSeconds(1.0f);
                TweenAlpha.Begin(mUseObj, 0.5f, 0f);
            }
            yield return new WaitForSeconds(2.0f);

            if (mUseObj.activeSelf)
            {
                yield return new WaitForSeconds(0.5f);
                TweenAlpha.Begin(mUseObj, 0.5f, 1f);
            }
        }

        mUseStatus = false;
    }
    public void SetUse(bool iValue)
    {
        if(mUseObj == null)
            return;

        mUseObj.SetActive(iValue);
    }
    /// <summary>
    /// Shows a two-digit count over a dimmed card. Zero hides both the digits and the blank layer.
    /// For 37, Number1 gets table entry 3 and Number2 gets entry 7. Only 0 to 99 give a tens digit
    /// inside the ten-entry table.
    /// </summary>
    public void SetNumber(int iValue)
    {
        if(mNumber == null)
            return;

        if (iValue == 0)
        {
            mNumber.SetActive(false);
            mBlankObj.SetActive(false);
            return;
        }

        mNumber.SetActive(true);
        mBlankObj.SetActive(true);
        // The blank layer at 0.65 alpha dims the card under the digits.
        mBlankObj.GetComponent<UISprite>().alpha = 0.65f;

        int lNumber1 = iValue / 10;
        int lNumber2 = iValue % 10;

        GameObject lGmoNumber1 = mNumber.transform.FindChild("Number1").gameObject;
        if(lGmoNumber1 == null)
            return;
        UISprite lUISNumber1 = lGmoNumber1.transform.GetComponent<UISprite>();
        if(lUISNumber1 == null)
            return;
        lUISNumber1.spriteName = mNumberTable[lNumber1];
        
        GameObject lGmoNumber2 = mNumber.transform.FindChild("Number2").gameObject;
        if(lGmoNumber2 == null)
            return;
        UISprite lUISNumber2 = lGmoNumber2.transform.GetComponent<UISprite>();
        if(lUISNumber2 == null)
            return;
        lUISNumber2.spriteName = mNumberTable[lNumber2];

    }
    /// <summary>
    /// iAlpha is applied only when showing; hiding leaves the previous alpha on the sprite.
    /// </summary>
    public void SetBlack(bool iValue, float iAlpha = 1.0f)
    {
        this.mBlankObj.SetActive(iValue);
        if (!iValue)
            return;
        this.mBlankObj.GetComponent<UISprite>().alpha = iAlpha;

    }

    public void SetLvActive(bool iBool)
    {
        if (mLvObj == null)
            return;
        mLvObj.SetActive(iBool);
    }

    public void SetProtection(bool iBool)
    {
        if(mProtectionObj == null)
            return;
        mProtectionObj.SetActive(iBool);
    }

    public void SetNew(bool iBool)
    {
        if(mNewObj == null)
            return;
        mNewObj.SetActive(iBool);
    }

    /// <summary>
    /// A no-op until SetNpcAttr or SetQuestionMark has found the label, and mKind is then left
    /// unchanged as well. Lv has no case here: its text comes from ShowStatus, which Update starts
    /// once mKind is Lv.
    /// </summary>
    public void SetShowKind(ePetShowKind iKind)
    {
        if(mLvLabel == null)
            return;
        mKind = iKind;
        // Green is the default for the HP, Atk and Rec values; the other cases override it.
        mLvLabel.color = Color.green;
        switch (mKind)
        {
            case ePetShowKind.None:
                mLvLabel.text = mLvText;
                mLvLabel.color = mLvColor;
                break;

            case ePetShowKind.HP:
                mLvLabel.text = GetHP().ToString();
                break;

            case ePetShowKind.Atk:
                mLvLabel.text = GetAtk().ToString();
                break;

            case ePetShowKind.Rec:
                mLvLabel.text = GetRcv().ToString();
                break;

            case ePetShowKind.Egg:
                // The Egg view sums the three egg counts only; the plus values are not included.
                int temp = mHPEgg + mAtkEgg + mRecEgg;
                if (temp > 0)
                {
                    mLvLabel.text = "+" + temp.ToString();
                }
                else
                {
                    mLvLabel.text = string.Empty;
                }
                mLvLabel.color = Color.yellow;
                break;

            case ePetShowKind.ItemID:
                mLvLabel.text = "No." + mNpcID;
                mLvLabel.color = Color.white;
                break;
  
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Re-enabling the card restarts all three blink loops from their first step.
    /// </summary>
    void OnEnable()
    {
        StopCoroutine("ShowStatus");
        StartCoroutine(ShowStatus());

        StopCoroutine("ShowProtection");
        StartCoroutine(ShowProtection());

        StopCoroutine("ShowUseStatus");
        StartCoroutine(ShowUseStatus());
    }
    //計算血量
    public int GetHP()
    {

        // An unknown ID logs a warning and returns 100 with no egg bonus.
        rPetType lRecord = GLoadFileMgr.pPetFile.GetRecordByID(mNpcID);
        if (lRecord == null)
        {
            Debug.LogWarning(mNpcID + " is Not Found, HP Set 100");
            return 100;
        }

        // A single-level pet returns MaxHP directly, without egg bonuses; this also avoids
        // dividing by MaxLV - 1 = 0 below.
        if (lRecord.MaxLV == 1)
            return lRecord.MaxHP;

        // HP grows from HP toward MaxHP along ((Lv-1)/(MaxLV-1))^(HPGrowing/100), plus 10 per egg
        // and per plus egg. For example, HP 100, MaxHP 500, MaxLV 11, Lv 6 and growth 100 give 400
        // × 0.5 + 100 = 300. Two eggs and one plus egg then make 330, and the int cast truncates
        // any fraction.
        return (int)(
            //數學恆等
            (Mathf.Round(lRecord.MaxHP - lRecord.HP) *                                
                Mathf.Pow((mLv - 1) / ((float)lRecord.MaxLV - 1), lRecord.HPGrowing / 100f) +                

            lRecord.HP) + (mHPEgg * 10) + (this.mHPEggPlus * 10));
    }
    //計算攻擊力
    public int GetAtk()
    {

        rPetType lRecord = GLoadFileMgr.pPetFile.GetRecordByID(mNpcID);
        if (lRecord == null)
        {
            Debug.LogWarning(mNpcID + " is Not Found, Atk Set 10");
            return 10;
        }

        // Same single-level shortcut as GetHP, returning MaxATK with no egg bonus.
        if (lRecord.MaxLV == 1)
            return lRecord.MaxATK;

        // Uses the same curve as GetHP with the ATK columns and AtkGrowing, but eggs add 5 each.
        // For example, ATK 50, MaxATK 150, MaxLV 11, Lv 11 and any growth give 150, and one egg
        // makes 155.
        return (int)(
             //數學恆等
            (Mathf.Round(lRecord.MaxATK - lRecord.ATK) *
                Mathf.Pow((mLv - 1) / ((float)(lRecord.MaxLV) - 1), lRecord.AtkGrowing / 100f) +                
            lRecord.ATK) + (mAtkEgg * 5) + (this.mAtkEggPlus * 5));
    }
    //計算Rcv
    public int GetRcv()
    {

        rPetType lRecord = GLoadFileMgr.pPetFile.GetRecordByID(mNpcID);
        if (lRecord == null)
        {
            Debug.LogWarning(mNpcID + " is Not Found, Rcv Set 10");
            return 10;
        }

        // Same single-level shortcut, returning MaxRCV with no egg bonus.
        if (lRecord.MaxLV == 1)
            return lRecord.MaxRCV;

        // Uses the same curve with the RCV columns and RcvGrowing, and each recovery egg or plus
        // egg adds 3. For example, RCV 20, MaxRCV 60, MaxLV 11, Lv 1 and two eggs give 20 + 6 =
        // 26.
        return (int)(
            //數學恆等
             (Mathf.Round(lRecord.MaxRCV - lRecord.RCV) *
                 Mathf.Pow((mLv - 1) / ((float)lRecord.MaxLV - 1), lRecord.RcvGrowing / 100f) +              
            lRecord.RCV) + (mRecEgg * 3) + (this.mRecEggPlus * 3));
    }
}
