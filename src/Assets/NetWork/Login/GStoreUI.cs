/*
 * Runs the store menu as one static state machine. Init builds a draggable clip panel and the back
 * button. UIMove swaps between the function page (stage 1) and the star-stone product page (stage
 * 2): it slides the buttons out, waits 0.3 s, then rebuilds them. BtnClick routes each button to a
 * purchase path. A star-stone purchase first sets mPingGateKind and pings the gate;
 * PingGateForBuyPoint then pays through Google billing, or re-posts pending Fortumo records when
 * mLanguageID is 3. The GoogleIAB callbacks fill GNewMainUI.mProductData, hand purchases to
 * GNewMainUI.BuyProductSuccess, and finish in BuyOver. BuyOver shows the panel again and may
 * reopen a dead player's continue prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 商店：星石購買(GoogleIAB/Fortumo)、回復體力、擴充背包、擴充好友
/// </summary>
public static class GStoreUI
{
    /// <summary>
    /// 0:無 1:Google儲值中 2:Fortumo儲值中
    /// </summary>
    public static int mBuyMoneyStage = 0;

    /// <summary>
    /// Paths are relative to mUI. Entry 2 is a prefix that gets the button number 1..n appended,
    /// for example FightBtn3/event for the third button.
    /// </summary>
    private static string[] mObjName = new string[] { "StoreMainPanel", "StoreMainPanel/But_title", "StoreMainPanel/ClipPanel/FightBtn" };
    private static byte mStage = 0; //0:未顯示 1:商店功能 2:星石商品
    /// <summary>
    /// This is false while UIMove is running. BtnClick, BackTopStage, UIMove and Update do nothing
    /// until it is true again.
    /// </summary>
    private static bool mIsMoveOver = true;
    /// <summary>
    /// Set at the end of Init, after a wait of one frame. CheckBuyBigBag, Update and the inventory
    /// callback test it.
    /// </summary>
    private static bool mIsInitOver = false;
    /// <summary>
    /// Stored by BuyPoint because payment happens later, in PingGateForBuyPoint.
    /// </summary>
    private static byte mBuyIdx = 0; //要購買的商品(mProductIdentifiers的Index)
    private static TActor mUIActor = null;
    private static GameObject mUI = null;
    private static GameObject mMainPanelObj = null;
    private static GameObject mTitleObj = null;
    private static UIPanel mClipPanel = null;
    private static UIDraggablePanel mDragPanel = null;
    /// <summary>
    /// The buttons currently shown. UIMoveIn destroys and recreates them each time, and UIMoveOut
    /// slides them off.
    /// </summary>
    private static GameObject[] mFightBtnObj = new GameObject[0];

    public static void Finish_OpenMenu(TActor iUIActor)
    {
        Input.multiTouchEnabled = false;
        // Init runs as a coroutine, so IsInitOver stays false until at least the end of the frame
        // after this returns.
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }

    public static IEnumerator Init(TActor iUIActor)
    {
        // FindMenu must already return the StoreUI menu. Its GameObject is the root for every
        // child lookup below.
        mUI = GGUIController.FindMenu("StoreUI").m_GameObject;
        mUIActor = iUIActor;
        mMainPanelObj = mUI.FindChild(mObjName[0]).gameObject;

        //按鍵的滑動頁面
        GameObject aObj = new GameObject();
        aObj.name = "ClipPanel";
        mClipPanel = aObj.AddComponent<UIPanel>();
        mDragPanel = aObj.AddComponent<UIDraggablePanel>();
        // A scale of (0, 1, 0) limits dragging to the vertical axis. Because restrictWithinPanel
        // is off, Update does the clamping instead.
        mDragPanel.scale = new Vector3(0, 1, 0);
        mDragPanel.restrictWithinPanel = false;
        mDragPanel.momentumAmount = 35;
        mMainPanelObj.AddChild(aObj);
        aObj.LocalScale(new Vector3(1, 1, 1));
        mClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        // The clip window is 650 by 560, centered 47 units down. UIMoveIn and Update reset or
        // shift the same rectangle, so these numbers must change together.
        mClipPanel.clipRange = new Vector4(0, -47, 650, 560);
        yield return new WaitForEndOfFrame();

        mTitleObj = mUI.FindChild(mObjName[1]).gameObject;
        // The title starts off-screen at x = -1000. UIMoveIn tweens it to x = 0, and UIMoveOut
        // tweens it back.
        mTitleObj.transform.localPosition = new Vector3(-1000, -10.5873f, -2f);
        mUIActor.OnUIClick(mObjName[1] + "/Btn_back", BackBtnClick, 1);
        mIsInitOver = true;
    }

    public static bool IsInitOver()
    {
        return mIsInitOver;
    }

    public static void Free()
    {
        // Puts every static back to its starting value, so a later Init begins at stage 0 with no
        // buttons. The button objects are destroyed with mUI because they are its descendants.
        mStage = 0;
        mIsMoveOver = true;
        mIsInitOver = false;
        GameObject.Destroy(mUI);
        mUI = null;
        mUIActor = null;
        mMainPanelObj = null;
        mTitleObj = null;
        mClipPanel = null;
        mDragPanel = null;
        mFightBtnObj = new GameObject[0];
    }

    #region 介面
    public static void BackTopStage()
    {
        // This acts only when the store is not already on the function page and no move is
        // running. It slides in at once, without UIMove's slide-out and 0.3 s wait.
        if (mStage != 1 && mIsMoveOver)
        {
            GGUIController.ShowMenu("StoreUI");
            mStage = 1;
            UIMoveIn();
        }
    }

    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind)
    {
        // Slides out when the function kind changes or the store is not on page 1. The stage
        // resets to 0 only on a kind change, which also stops Update from clamping.
        if (iOldFuncKind != iNewFuncKind || mStage != 1)
        {
            UIMoveOut();
            if (iOldFuncKind != iNewFuncKind)
                mStage = 0;
        }
    }

    public static void BackBtnClick(object iObject)
    {
        if (iObject != null)
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
        // On stage 0 or 1 the back button opens a quit confirmation. From the product page it
        // slides back to stage 1.
        if (mStage <= 1)
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), GLoadFileMgr.pStringsFile.GetTextByID(333), GGameEngine.GameMgr.GameQuit, null, 1, -100));
        else
            GGameEngine.Mono.StartCoroutine(UIMove(1));
    }

    public static void SetMainPanelAct(bool iAct)
    {
        if (mMainPanelObj != null)
            mMainPanelObj.SetActive(iAct);
    }

    public static IEnumerator UIMove(byte iNewStage)
    {
        // Ignored when already on the target stage or while another move runs, so repeated taps
        // cannot start overlapping transitions.
        if (mStage == iNewStage || !mIsMoveOver)
            yield break;
        mIsMoveOver = false;
        UIMoveOut();
        // The 0.3 s wait outlasts the 0.2 s title tween and the button tweens (0.1 s plus 0.02 s
        // per button) when there are ten buttons or fewer.
        yield return new WaitForSeconds(0.3f);
        mStage = iNewStage;
        UIMoveIn();
        mIsMoveOver = true;
    }

    public static void UIMoveIn()
    {
        // Stage 2 shows one button per product identifier. Any other stage shows the four store
        // functions, labelled from mBtnTitle[2][1..4].
        string[] aText = new string[mStage == 2 ? DefineProgram.mProductIdentifiers.Length : 4];
        for (int i = 0; i < aText.Length; i++)
        {
            // On the product page, a null mProductData entry (for example, when Find matched no
            // SKU) shows the raw identifier. Otherwise the button shows the id and the price.
            if (mStage != 2)
                aText[i] = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[2][i + 1]);
            else if (GNewMainUI.mProductData[i] == null)
                aText[i] = DefineProgram.mProductIdentifiers[i];
            else
                aText[i] = GNewMainUI.mProductData[i].productId + "  " + GNewMainUI.mProductData[i].price;
        }
        // The title uses string index 1 on the product page and 0 otherwise.
        mTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[2][mStage == 2 ? 1 : 0]);
        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, -2f));
        // Resets the scroll to the top and restores the clip rectangle from Init.
        mClipPanel.transform.localPosition = Vector3.zero;
        mClipPanel.clipRange = new Vector4(0, -47, 650, 560);

        // Old buttons are destroyed immediately rather than at the end of the frame. This way
        // objects with the same FightBtn names are gone before the new ones are looked up by path.
        for (int i = 0; i < mFightBtnObj.Length; i++)
            GameObject.DestroyImmediate(mFightBtnObj[i]);
        mFightBtnObj = new GameObject[aText.Length];
        for (int i = 0; i < aText.Length; i++)
        {
            GameObject aObj = GameObject.Instantiate(GNewMainUI.mObj) as GameObject;
            aObj.name = "FightBtn" + (i + 1);
            mClipPanel.AddChild(aObj);
            // Each button starts 1000 units to the right and tweens into its slot, 100 units below
            // the previous one, starting at y = -25. For example, the fourth button goes to y =
            // -325 in 0.16 s.
            aObj.transform.localPosition = new Vector3(1000, -25 + i * -100, 0);
            aObj.transform.localScale = new Vector3(1, 1, 1);
            aObj.SetActive(true);
            mFightBtnObj[i] = aObj;
            UILabel aLabel = aObj.FindChild("event/word_event").GetComponent<UILabel>();
            aLabel.font = GNewMainUI.mFontObj.GetComponent<UIFont>();
            aLabel.text = aText[i];
            aObj.FindChild("event").AddComponent<UIDragPanelContents>().draggablePanel = mDragPanel;
            // The click argument is the 1-based button number as a byte, which BtnClick casts
            // back.
            mUIActor.OnUIClick(mObjName[2] + (i + 1) + "/event", BtnClick, (byte)(i + 1));
            TweenPosition.Begin(aObj, 0.1f + i * 0.02f, new Vector3(0, -25 + i * -100, 0));
        }
        // Refreshes the bag-size text on button 3 once the page is built. On the product page it
        // does nothing.
        CheckBuyBigBag(0);
    }

    public static void UIMoveOut()
    {
        // Returns early when the title is null, which covers calls made before Init or after Free.
        if (mTitleObj == null)
            return;
        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, -2f));
        for (int i = 0; i < mFightBtnObj.Length; i++)
            TweenPosition.Begin(mFightBtnObj[i], 0.1f + i * 0.02f, new Vector3(1000, -25 + i * -100, 0));
    }

    /// <summary>
    /// 按鍵滑動範圍
    /// </summary>
    public static void Update()
    {
        if (!mIsInitOver || !mIsMoveOver || mStage == 0)
            return;
        // Five buttons fit the window, and each extra button adds 100 units of travel. For
        // example, 7 buttons allow y from 0 to 200.
        float aMaxY = Math.Max(0, mFightBtnObj.Length - 5) * 100f;
        float aY = mClipPanel.transform.localPosition.y;
        if (aY >= 0f && aY <= aMaxY)
            return;
        // An out-of-range drag snaps to the nearest limit. The clip rectangle moves the opposite
        // way so the visible window stays fixed on screen.
        aY = aY < 0f ? 0f : aMaxY;
        mClipPanel.transform.localPosition = new Vector3(0, aY, 0);
        mClipPanel.clipRange = new Vector4(0, -47 - aY, 650, 560);
    }

    /// <summary>
    /// 旗標更新後，更新擴充背包按鍵上的背包數量
    /// </summary>
    public static void CheckBuyBigBag(ushort iMarkID)
    {
        // Requires at least three buttons on the function page, since it writes to
        // mFightBtnObj[2].
        if (!mIsInitOver || mStage != 1 || mFightBtnObj.Length < 3)
            return;
        mFightBtnObj[2].FindChild("event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[2][3]) + "  " + GHeroUI.GetBagNumString();
    }
    #endregion

    #region 購買
    /// <summary>
    /// 1:星石購買 2:回復體力 3:擴充背包 4:擴充好友；星石商品則是購買該商品
    /// </summary>
    public static void BtnClick(object iObject)
    {
        if (!mIsMoveOver)
            return;
        // The boxed argument must be a byte, as registered in UIMoveIn. Unboxing any other type,
        // such as an int, throws.
        byte aIdx = (byte)iObject;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        // On the product page the 1-based number becomes a 0-based index into mProductIdentifiers.
        // For example, button 2 buys identifier 1.
        if (mStage == 2)
        {
            BuyPoint((byte)(aIdx - 1));
            return;
        }
        // Buttons 1 and 3 skip the currency check. Buttons 2 and 4 need Fake plus Real gold of at
        // least 30; otherwise the player is offered the star-stone page.
        if (aIdx == 1)
            YesGotoBuyPoint(null);
        else if (aIdx == 3)
            GNewMainUI.ExpansionBag(null);
        else if (GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real < 30)
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(125), YesGotoBuyPoint));
        else if (aIdx == 2)
            SendREVStamina();
        else
        {
            // Button 4 hides the main panel while buy request kind 3 is sent. The panel stays
            // hidden until SetMainPanelAct(true), which BuyOver calls.
            SetMainPanelAct(false);
            GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(3, 1);
        }
    }

    /// <summary>
    /// 用星石回復體力
    /// </summary>
    public static void SendREVStamina()
    {
        SetMainPanelAct(false);
        // This is the same request as button 4, but with kind 1.
        GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(1, 1);
    }

    /// <summary>
    /// 到星石商品頁，向GoogleIAB查詢商品
    /// </summary>
    public static void YesGotoBuyPoint(object iObject)
    {
        // The inventory is queried only for Google billing: not for language 3, not with MyCard,
        // and only when subscriptions are reported as supported. The product page slides in either
        // way.
        if (DefineProgram.mLanguageID != 3 && !DefineProgram.mIsMyCard && GoogleIAB.areSubscriptionsSupported())
            GoogleIAB.queryInventory(DefineProgram.mProductIdentifiers);
        GGameEngine.Mono.StartCoroutine(UIMove(2));
    }

    /// <summary>
    /// 購買前先Ping Gate，回應後(CheckPingGateKind)才付款
    /// </summary>
    private static void BuyPoint(byte iIdx)
    {
        mBuyIdx = iIdx;
        // Value 1 tags the coming gate reply as part of a star-stone purchase. PingGateForBuyPoint
        // sets it back to 0.
        GGameEngine.GameMgr.mPingGateKind = 1;
        GGameEngine.GameMgr.pSocketMgr.Send_1_153_PingGate();
    }

    public static void PingGateForBuyPoint()
    {
        GGameEngine.GameMgr.mPingGateKind = 0;
        // The Fortumo path resends the unfinished saved payments and shows message 440. It starts
        // no new purchase here.
        if (DefineProgram.mLanguageID == 3)
        {
            SendFortumoPayment();
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(440)));
            return;
        }
        // Value 1 marks a Google purchase in progress until BuyOver resets it.
        mBuyMoneyStage = 1;
        GoogleIAB.purchaseProduct(DefineProgram.mProductIdentifiers[mBuyIdx]);
    }

    /// <summary>
    /// 購買結束(成功或失敗)；戰鬥中死亡時回到接關詢問
    /// </summary>
    private static void BuyOver()
    {
        mBuyMoneyStage = 0;
        SetMainPanelAct(true);
        // If the player died in a puzzle, the continue prompt is shown again after any purchase
        // outcome.
        if (Puzzle.Self != null && Puzzle.Self.mState == Puzzle.eState.PlayerDie)
            Puzzle.Self.CheckContinue(null);
    }

    /// <summary>
    /// 未送達伺服器的Fortumo儲值重新送出
    /// </summary>
    public static void SendFortumoPayment()
    {
        // Each unfinished record has its Count raised and is written back under its own ID before
        // being reposted. Finished records are left untouched.
        for (int i = 0; i < GLoadFileMgr.pFortumoSaveFile.GetRecordAmount(); i++)
        {
            rFortumoSaveType aData = GLoadFileMgr.pFortumoSaveFile.GetRecordByIndex(i);
            if (aData.IsDone)
                continue;
            aData.Count++;
            GLoadFileMgr.pFortumoSaveFile.AddData(aData.ID, aData);
            PosterFortumo(aData.FortumoObj);
        }
    }

    /// <summary>
    /// Fortumo儲值送到儲值網頁(同Google)，回應0或2後記為完成
    /// </summary>
    public static void PosterFortumo(FortumoObject iFortumo)
    {
        mBuyMoneyStage = 2;
        string aAccount = (string)GGameEngine.GameMgr.mBaseType.Account;
        // The hash field is the lower-case MD5 of account, DB ID, GS ID, payment code and a fixed
        // suffix string, joined with no separators.
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.Poster(DefineProgram.mbInternal_Use ? DefineProgram.mGoogleInURL : DefineProgram.mGoogleOutURL,
            "uid=" + aAccount
            + "&serverno=" + GGameEngine.mDBID
            + "&flow=" + GGameEngine.mGSID
            + "&signature=" + iFortumo.paymentCode
            + "&message=" + JsonConvert.SerializeObject(iFortumo)
            + "&hash=" + Extension.ToMD5(aAccount + GGameEngine.mDBID + GGameEngine.mGSID + iFortumo.paymentCode + "HASH_SALT_PLACEHOLDER").ToLower(),
            null, null, delegate(string iResult)
            {
                // Any reply other than "0" or "2" leaves the record unfinished, so the next
                // SendFortumoPayment call sends it again.
                mBuyMoneyStage = 0;
                if (iResult != "0" && iResult != "2")
                    return;
                for (int i = 0; i < GLoadFileMgr.pFortumoSaveFile.GetRecordAmount(); i++)
                {
                    rFortumoSaveType aData = GLoadFileMgr.pFortumoSaveFile.GetRecordByIndex(i);
                    // Matching is by messageId, so every saved record with that message is marked
                    // done. Records without a FortumoObj are skipped.
                    if (aData.FortumoObj != null && aData.FortumoObj.messageId == iFortumo.messageId)
                    {
                        aData.IsDone = true;
                        GLoadFileMgr.pFortumoSaveFile.AddData(aData.ID, aData);
                    }
                }
            }));
    }
    #endregion

    #region GoogleIAB事件
    public static void queryInventorySucceededEvent(List<GooglePurchase> iPurchases, List<GoogleSkuInfo> iSkus)
    {
        // Fills mProductData in the same order as mProductIdentifiers. Find returns null for an
        // identifier with no SKU.
        for (int i = 0; i < DefineProgram.mProductIdentifiers.Length; i++)
        {
            string aID = DefineProgram.mProductIdentifiers[i];
            GNewMainUI.mProductData[i] = iSkus.Find(aSku => aSku.productId == aID);
        }
        // Only the first pending purchase is passed on per query.
        if (iPurchases.Count > 0) //還沒送到伺服器的購買
            purchaseSucceededEvent(iPurchases[0]);
        // A puzzle waiting on the store goes straight to buying product index 0. Otherwise an open
        // product page is rebuilt with the new prices.
        if (Puzzle.Self != null && Puzzle.Self.bWaitStore)
        {
            Puzzle.Self.bWaitStore = false;
            BuyPoint(0);
        }
        else if (mIsInitOver && mStage == 2 && mIsMoveOver)
            UIMoveIn();
    }

    public static void queryInventoryFailedEvent(string iError)
    {
        Debug.Log(iError);
        // On failure, only a waiting puzzle is released. The product page keeps showing raw
        // identifiers.
        if (Puzzle.Self != null && Puzzle.Self.bWaitStore)
        {
            Puzzle.Self.bWaitStore = false;
            BuyOver();
        }
    }

    public static void purchaseSucceededEvent(GooglePurchase iPurchase)
    {
        // This value stays at 1 until BuyOver runs from a consume callback.
        mBuyMoneyStage = 1;
        GNewMainUI.BuyProductSuccess(iPurchase);
    }

    public static void purchaseFailedEvent(string iError)
    {
        // BuyOver runs first, so the panel is shown again before the error box opens.
        BuyOver();
        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, iError));
    }

    public static void consumePurchaseSucceededEvent(GooglePurchase iPurchase)
    {
        // Both consume outcomes end the purchase through BuyOver in the same way.
        BuyOver();
    }

    public static void consumePurchaseFailedEvent(string iError)
    {
        Debug.Log(iError);
        BuyOver();
    }
    #endregion
}
