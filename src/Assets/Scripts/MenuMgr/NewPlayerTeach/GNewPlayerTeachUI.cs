///--------------------------------------------------------------<br />
/// 新手教學的機制級別.<br />
/// [新手教學的機制級別][c# file]<br />
///--------------------------------------------------------------<br />
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a step-by-step new-player tutorial on the "NewPlayerTeach" menu and keeps its progress as a
/// Stage number in record 1 of the player teach save file. Init caches the menu's box colliders,
/// overlay, captions, arrows and hint frames, and routes clicks on both hint frames to
/// ClickNextTeach. Until Init has finished, mIsInitOver keeps Update and SetNewPlayerStage idle.
/// Each SetNewPlayerStage call reads the saved stage and uses the static tables to place the four
/// box colliders, the overlay and the arrow. For each stage it handles, it then raises the stage by
/// one and writes the record back. Update counts down a short interval that blocks repeat advances,
/// PassTeach moves the saved stage forward, and Free destroys the cached pieces.
/// </summary>
public static class GNewPlayerTeachUI
{
#region mAlplaVec
	/// <summary>
	/// Local positions for the mNewPlayerAlpha overlay, chosen per stage in SetNewPlayerStage:
	/// stage 4 uses 4 - 2 = 2 and stage 56 uses 56 - 42 = 14. Entries pair by index with
	/// mAlplaSize, and every z is -10.
	/// </summary>
	private static Vector3[] mAlplaVec = new Vector3[19] {new Vector3 (0f, 150f, -10f), //防止點王子 - 彈出寶箱欄
                                                          new Vector3 (0f, 115f, -10f), //防止點背包按鈕

                                                          new Vector3 (0f, -30f, -10f), //防止點東東

                                                          new Vector3 (0f, -250f, -10f), //防止點【陣型】按鈕
                                                          new Vector3 (0f, -220f, -10f), //防止點情報

                                                          new Vector3 (-160f, -420f, -10f), //防止點選單鍵

                                                          new Vector3 (0f, 150f, -10f), //防止點寶箱 - 彈出寶箱欄

                                                          new Vector3 (135f, 125f, -10f), //防止點金幣 - 背包欄

                                                          new Vector3 (235f, 155f, -10f), //防止點設定 - 遊戲設定

                                                          new Vector3 (-215f, -285f, -10f), //防止點特異領域 - 進入區域

                                                          new Vector3 (-125f, 45f, -10f), //防止點使用項目

                                                          new Vector3 (235f, -290f, -10f), //防止點【陣型】3 按鈕
                                                          new Vector3 (215f, -285f, -10f), //防止點【陣型】1 按鈕
                                                          new Vector3 (50f, -420f, -10f), //防止點逃跑鍵

                                                          new Vector3 (0f, -50f, -10f), //防止點自我介紹

                                                          new Vector3 (0f, 155f, -10f), //防止點打開sns鍵盤

                                                          new Vector3 (0f, 50f, -10f), //防止點分享
                                                          new Vector3 (-270f, -420f, -10f), //防止點Start Battle
                                                          new Vector3 (115f, 155f, -10f)}; //防止點英雄介面
    #endregion mAlplaVec
	
	#region mAlplaSize
	/// <summary>
	/// Local scales for the same overlay, read with the same index as mAlplaVec everywhere except
	/// stage 48, which pairs position 18 with scale 8. This array has 18 entries against 19
	/// positions, so index 18 exists only in mAlplaVec.
	/// </summary>
	private static Vector3[] mAlplaSize = new Vector3[18] {new Vector3 (50000f, 10000f, 1f), //防止點王子 - 彈出寶箱欄
                                                           new Vector3 (65000f, 12500f, 1f), //防止點背包按鈕

                                                           new Vector3 (25000f, 7000f, 1f), //防止點東東

                                                           new Vector3 (45000f, 10000f, 1f), //防止點【陣型】按鈕
                                                           new Vector3 (70000f, 55000f, 1f), //防止點情報

                                                           new Vector3 (11000f, 11000f, 1f), //防止點選單鍵

                                                           new Vector3 (50000f, 10000f, 1f), //防止點寶箱 - 彈出寶箱欄

                                                           new Vector3 (11000f, 11000f, 1f), //防止點金幣 - 背包欄

                                                           new Vector3 (11000f, 11000f, 1f), //防止點設定 - 遊戲設定

                                                           new Vector3 (16000f, 6000f, 1f), //防止點特異領域 - 進入區域

                                                           new Vector3 (11000f, 11000f, 1f), //防止點使用項目

                                                           new Vector3 (14000f, 5000f, 1f), //防止點【陣型】3 按鈕
                                                           new Vector3 (14000f, 5000f, 1f), //防止點【陣型】1 按鈕
                                                           new Vector3 (11000f, 11000f, 1f), //防止點逃跑鍵

                                                           new Vector3 (50000f, 10000f, 1f), //防止點自我介紹

                                                           new Vector3 (60000f, 13000f, 1f), //防止點打開sns鍵盤

                                                           new Vector3 (50000f, 10000f, 1f), //防止點分享
                                                           new Vector3 (11000f, 11000f, 1f)}; //防止點英雄介面
    #endregion mAlplaSize
	
	#region mBoxCenter
	/// <summary>
	/// One row per tutorial layout, giving the local centers of mTeachBoxCollider[0..3]. Row 8 has
	/// two extra entries that stage 24 copies into mTeachBoxCollider2 through column i + 4. A row
	/// is picked either by a fixed number or by a stage offset: stage 42 uses row 42 - 30 = 12 and
	/// stage 57 uses row 57 - 36 = 21.
	/// </summary>
	private static Vector3[][] mBoxCenter = new Vector3[25][] {new Vector3[4] {new Vector3 (0f, 375f, 0f), new Vector3 (-300f, 150f, 0f), new Vector3 (300f, 150f, 0f), new Vector3 (0f, -225f, 0f)}, //TL1,TL2
                                                               new Vector3[4] {new Vector3 (0f, 365f, 0f), new Vector3 (-300f, 0f, 0f), new Vector3 (300f, 0f, 0f), new Vector3 (0f, -250f, 0f)}, //TL3

                                                               new Vector3[4] {new Vector3 (0f, 270f, 0f), new Vector3 (-250f, -30f, 0f), new Vector3 (250f, -30f, 0f), new Vector3 (0f, -300f, 0f)}, //TL4

                                                               new Vector3[4] {new Vector3 (0f, 175f, 0f), new Vector3 (-275f, -250f, 0f), new Vector3 (275f, -250f, 0f), new Vector3 (0f, -425f, 0f)}, //TL5

                                                               new Vector3[4] {new Vector3 (0f, 300f, 0f), new Vector3 (-175f, 0f, 0f), new Vector3 (175f, 0f, 0f), new Vector3 (0f, -300f, 0f)}, //TL7,TL9
                                                               new Vector3[4] {new Vector3 (0f, 300f, 0f), new Vector3 (-120f, 0f, 0f), new Vector3 (300f, 0f, 0f), new Vector3 (0f, -300f, 0f)}, //TL8

                                                               new Vector3[4] {new Vector3 (0f, 190f, 0f), new Vector3 (-285f, -215f, 0f), new Vector3 (175f, -215f, 0f), new Vector3 (0f, -410f, 0f)}, //TL14,TL19

                                                               new Vector3[4] {new Vector3 (0f, 475f, 0f), new Vector3 (-300f, 300f, 0f), new Vector3 (300f, 300f, 0f), new Vector3 (0f, -175f, 0f)}, //TL15

                                                               new Vector3[6] {new Vector3 (0f, 300f, 0f), new Vector3 (-225f, -55f, 0f), new Vector3 (175f, 0f, 0f), new Vector3 (280f, -160f, 0f), new Vector3 (-125f, -355f, 0f), new Vector3 (225f, -465f, 0f)}, //TL24

                                                               new Vector3[4] {new Vector3 (0f, 300f, 0f), new Vector3 (-225f, 0f, 0f), new Vector3 (225f, 0f, 0f), new Vector3 (0f, -300f, 0f)}, //TL26

                                                               new Vector3[4] {new Vector3 (0f, 370f, 0f), new Vector3 (-350f, 135f, 0f), new Vector3 (70f, 135f, 0f), new Vector3 (0f, -235f, 0f)}, //TL42

                                                               new Vector3[4] {new Vector3 (0f, 90f, 0f), new Vector3 (-275f, -425f, 0f), new Vector3 (125f, -425f, 0f), new Vector3 (0f, -515f, 0f)}, //TL43

                                                               new Vector3[4] {new Vector3 (0f, 375f, 0f), new Vector3 (-300f, 150f, 0f), new Vector3 (300f, 150f, 0f), new Vector3 (0f, -225f, 0f)}, //TL44

                                                               new Vector3[4] {new Vector3 (0f, 365f, 0f), new Vector3 (-135f, 125f, 0f), new Vector3 (265f, 125f, 0f), new Vector3 (0f, -240f, 0f)}, //TL45

                                                               new Vector3[4] {new Vector3 (0f, 375f, 0f), new Vector3 (-90f, 150f, 0f), new Vector3 (310f, 150f, 0f), new Vector3 (0f, -225f, 0f)}, //TL48,TL53

                                                               new Vector3[4] {new Vector3 (0f, 145f, 0f), new Vector3 (-320f, -295f, 0f), new Vector3 (110f, -295f, 0f), new Vector3 (0f, -440f, 0f)}, //TL54

                                                               new Vector3[4] {new Vector3 (0f, 325f, 0f), new Vector3 (-260f, 50f, 0f), new Vector3 (140f, 50f, 0f), new Vector3 (0f, -275f, 0f)}, //TL55

                                                               new Vector3[4] {new Vector3 (0f, 145f, 0f), new Vector3 (-95f, -290f, 0f), new Vector3 (330f, -290f, 0f), new Vector3 (0f, -435f, 0f)}, //TL58

                                                               new Vector3[4] {new Vector3 (0f, 145f, 0f), new Vector3 (-105f, -295f, 0f), new Vector3 (320f, -295f, 0f), new Vector3 (0f, -440f, 0f)}, //TL59

                                                               new Vector3[4] {new Vector3 (0f, 90f, 0f), new Vector3 (-175f, -425f, 0f), new Vector3 (225f, -425f, 0f), new Vector3 (0f, -515f, 0f)}, //TL62

                                                               new Vector3[4] {new Vector3 (0f, 275f, 0f), new Vector3 (-300f, -50f, 0f), new Vector3 (300f, -50f, 0f), new Vector3 (0f, -325f, 0f)}, //TL64

                                                               new Vector3[4] {new Vector3 (0f, 360f, 0f), new Vector3 (-120f, 145f, 0f), new Vector3 (300f, 145f, 0f), new Vector3 (0f, -215f, 0f)}, //TL66

                                                               new Vector3[4] {new Vector3 (0f, 325f, 0f), new Vector3 (-300f, 50f, 0f), new Vector3 (300f, 50f, 0f), new Vector3 (0f, -275f, 0f)}, //TL67

                                                               new Vector3[4] {new Vector3 (0f, 90f, 0f), new Vector3 (-350f, -425f, 0f), new Vector3 (70f, -425f, 0f), new Vector3 (0f, -515f, 0f)}, //TL68

                                                               new Vector3[4] {new Vector3 (0f, 375f, 0f), new Vector3 (-150f, 150f, 0f), new Vector3 (260f, 150f, 0f), new Vector3 (0f, -225f, 0f)}}; //TL69,70,81
    #endregion mBoxCenter
	
    #region mBoxSize
	/// <summary>
	/// Sizes that match mBoxCenter entry for entry and are always read with the same row and
	/// column. A zero component, as in row 5 column 2 or row 1 columns 1 and 2, gives that collider
	/// no extent along that axis.
	/// </summary>
	private static Vector3[][] mBoxSize = new Vector3[25][] {new Vector3[4] {new Vector3 (700f, 350f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (700f, 650f, 0f)}, //TL1,TL2
                                                             new Vector3[4] {new Vector3 (700f, 370f, 0f), new Vector3 (0f, 400f, 0f), new Vector3 (0f, 400f, 0f), new Vector3 (700f, 600f, 0f)}, //TL3

                                                             new Vector3[4] {new Vector3 (700f, 530f, 0f), new Vector3 (200f, 70f, 0f), new Vector3 (200f, 70f, 0f), new Vector3 (700f, 470f, 0f)}, //TL4

                                                             new Vector3[4] {new Vector3 (700f, 750f, 0f), new Vector3 (150f, 100f, 0f), new Vector3 (150f, 100f, 0f), new Vector3 (700f, 250f, 0f)}, //TL5

                                                             new Vector3[4] {new Vector3 (700f, 500f, 0f), new Vector3 (350f, 100f, 0f), new Vector3 (350f, 100f, 0f), new Vector3 (700f, 500f, 0f)}, //TL7,TL9
                                                             new Vector3[4] {new Vector3 (700f, 500f, 0f), new Vector3 (460f, 100f, 0f), new Vector3 (0f, 0f, 0f), new Vector3 (700f, 500f, 0f)}, //TL8

                                                             new Vector3[4] {new Vector3 (700f, 715f, 0f), new Vector3 (130f, 100f, 0f), new Vector3 (350f, 100f, 0f), new Vector3 (700f, 285f, 0f)}, //TL14,TL19

                                                             new Vector3[4] {new Vector3 (700f, 150f, 0f), new Vector3 (100f, 200f, 0f), new Vector3 (100f, 200f, 0f), new Vector3 (700f, 750f, 0f)}, //TL15

                                                             new Vector3[6] {new Vector3 (700f, 500f, 0f), new Vector3 (250f, 210f, 0f), new Vector3 (350f, 100f, 0f), new Vector3 (140f, 220f, 0f), new Vector3 (450f, 390f, 0f), new Vector3 (250f, 170f, 0f)}, //TL24

                                                             new Vector3[4] {new Vector3 (700f, 500f, 0f), new Vector3 (250f, 100f, 0f), new Vector3 (250f, 100f, 0f), new Vector3 (700f, 500f, 0f)}, //TL26

                                                             new Vector3[4] {new Vector3 (700f, 360f, 0f), new Vector3 (0f, 110f, 0f), new Vector3 (560f, 110f, 0f), new Vector3 (700f, 630f, 0f)}, //TL42

                                                             new Vector3[4] {new Vector3 (700f, 920f, 0f), new Vector3 (150f, 110f, 0f), new Vector3 (450f, 110f, 0f), new Vector3 (700f, 70f, 0f)}, //TL43

                                                             new Vector3[4] {new Vector3 (700f, 350f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (700f, 650f, 0f)}, //TL44

                                                             new Vector3[4] {new Vector3 (700f, 370f, 0f), new Vector3 (430f, 110f, 0f), new Vector3 (170f, 110f, 0f), new Vector3 (700f, 620f, 0f)}, //TL45

                                                             new Vector3[4] {new Vector3 (700f, 350f, 0f), new Vector3 (520f, 100f, 0f), new Vector3 (80f, 100f, 0f), new Vector3 (700f, 650f, 0f)}, //TL48,TL53

                                                             new Vector3[4] {new Vector3 (700f, 810f, 0f), new Vector3 (60f, 70f, 0f), new Vector3 (480f, 70f, 0f), new Vector3 (700f, 220f, 0f)}, //TL54

                                                             new Vector3[4] {new Vector3 (700f, 450f, 0f), new Vector3 (180f, 100f, 0f), new Vector3 (420f, 100f, 0f), new Vector3 (700f, 550f, 0f)}, //TL55

                                                             new Vector3[4] {new Vector3 (700f, 810f, 0f), new Vector3 (510f, 60f, 0f), new Vector3 (40f, 60f, 0f), new Vector3 (700f, 230f, 0f)}, //TL58

                                                             new Vector3[4] {new Vector3 (700f, 810f, 0f), new Vector3 (480f, 70f, 0f), new Vector3 (60f, 70f, 0f), new Vector3 (700f, 220f, 0f)}, //TL59

                                                             new Vector3[4] {new Vector3 (700f, 920f, 0f), new Vector3 (350f, 110f, 0f), new Vector3 (250f, 110f, 0f), new Vector3 (700f, 70f, 0f)}, //TL62

                                                             new Vector3[4] {new Vector3 (700f, 550f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (700f, 450f, 0f)}, //TL64

                                                             new Vector3[4] {new Vector3 (700f, 395f, 0f), new Vector3 (460f, 35f, 0f), new Vector3 (100f, 35f, 0f), new Vector3 (700f, 685f, 0f)}, //TL66

                                                             new Vector3[4] {new Vector3 (700f, 450f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (100f, 100f, 0f), new Vector3 (700f, 550f, 0f)}, //TL67

                                                             new Vector3[4] {new Vector3 (700f, 920f, 0f), new Vector3 (0f, 110f, 0f), new Vector3 (560f, 110f, 0f), new Vector3 (700f, 70f, 0f)}, //TL68

                                                             new Vector3[4] {new Vector3 (700f, 350f, 0f), new Vector3 (400f, 100f, 0f), new Vector3 (180f, 100f, 0f), new Vector3 (700f, 650f, 0f)}}; //TL69,70,81
    #endregion mBoxSize
	
	#region mArrow
	/// <summary>
	/// Local positions for arrow mTeachArrowObj[0], set directly or used as a tween endpoint.
	/// Stages 3 to 5 read Stage + 3 (6 to 8), stages 41 to 44 read Stage - 32 (9 to 12) and stages
	/// 55 to 57 read Stage - 37 (18 to 20). Entry 0 is the tween's start for stages 14 and 29 and
	/// its end for stage 32.
	/// </summary>
	private static Vector3[] mArrowVec = new Vector3[23] {new Vector3 (270f, 0f, 0f), //彈寶箱欄 - 防止點王子:TL0

                                                           new Vector3 (-150f, -215f, 0f), //指向背包按鈕:TL1
                                                           new Vector3 (200f, 300f, 0f), //彈出寶箱欄:TL2
                                                           new Vector3 (50f, 0f, 0f), //指向東東:TL3
                                                           new Vector3 (-260f, 230f, 0f), //背包欄:TL4

                                                           new Vector3 (270f, 150f, -15f), //累積特異領域 - 防止點英雄:TL5
                                                           new Vector3 (270f, 115f, -15f), //遊戲設定 - 防止點寶箱:TL6
                                                           new Vector3 (160f, -30f, -15f), //防止點使用道具:TL7
                                                           new Vector3 (240f, -250f, -15f), //防止點【陣型】按鈕:TL8
                                                           new Vector3 (-160f, -335f, -15f), //防止點情報:TL9

                                                           new Vector3 (270f, 150f, -15f), //指向寶箱:TL10
                                                           new Vector3 (130f, 40f, -15f), //指向背包:TL11
                                                           new Vector3 (235f, 70f, -15f), //指向設定:TL12
                                                           new Vector3 (270f, 50f, -15f), //指向英雄:TL13
                                                           new Vector3 (-100f, -285f, -15f), //左下王子:TL14

                                                           new Vector3 (-125f, -40f, -15f), //右下王子:TL15

                                                           new Vector3 (240f, -230f, -15f), //防止點【陣型】3 按鈕:TL16
                                                           new Vector3 (215f, -220f, -15f), //防止點【陣型】1 按鈕:TL17
                                                           new Vector3 (50f, -335f, -15f), //防止點逃跑鍵:TL18


                                                           new Vector3 (270f, -50f, -15f), //彈自介:TL19
                                                           new Vector3 (280f, 135f, -15f), //指向分享:TL20

                                                           new Vector3 (-265f, -335f, -15f), //指向階段二:TL21
                                                           new Vector3 (115f, 70f, -15f)}; //指向木乃伊道具:TL22
    #endregion mArrow
	
	#region mArrowDest
	/// <summary>
	/// Tween endpoints paired with mArrowVec entries 0 to 4, used by stages 14/29, 19, 22, 35 and
	/// 38 in that order. The looping TweenPosition on arrow 0 moves back and forth between the two
	/// points of each pair.
	/// </summary>
	private static Vector3[] mArrowDest = new Vector3[5] {new Vector3 (160f, 0f, 0f), //彈出寶箱欄: 70
                                                           new Vector3 (-50f, -215f, 0f), //指向背包按鈕:90
                                                           new Vector3 (180f, 300f, 0f), //指向東東:180
                                                           new Vector3 (-50f, 0f, 0f), //角色説明:270
                                                           new Vector3 (-260f, 210f, 0f)}; //格林提醒木乃伊有彈的
    #endregion mArrowDest
	
	#region mHintVec
	/// <summary>
	/// Local positions for mHintFrameObj: index 0 for stages 1 and 2, index 1 for stage 3, and
	/// index 2 for stages 41, 46, 58 and 62.
	/// </summary>
	private static Vector3[] mHintVec = new Vector3[3] {new Vector3 (0f, 0f, -15f), //彈寶箱欄:TL1

                                                        new Vector3 (0f, 0f, -15f), //指背包按鈕:TL1

                                                        new Vector3 (0f, -50f, -15f)}; //答應:TL41
    #endregion mHintVec
	
	#region HintTextID
	/// <summary>
	/// String IDs for the hint label, indexed by the saved stage before it is raised, so stage 3
	/// shows text 264. The 65 entries cover stages 0 to 64. Outside stage 17, a stage whose text
	/// comes back empty hides the normal hint frame.
	/// </summary>
	private static int[] mHintTextID = new int[65] {0, 263, 263, 264, 0, 0, 265, 266, 267, 268, //TL0~TL9
                                                    269, 270, 271, 272, 0, 0, 0, 273, 274, 0, //TL10~TL19
                                                    0, 0, 275, 276, 0, 0, 0, 277, 278, 0, //TL20~TL29
                                                    0, 279, 0, 0, 280, 0, 0, 281, 0, 0, //TL30~TL39
                                                    0, 284, 0, 285, 0, 0, 286, 0, 0, 0, //TL40~TL49
                                                    0, 0, 0, 0, 0, 282, 0, 0, 0, 283, //TL50~TL59
                                                    0, 0, 291, 0, 0}; //TL60~TL64
    #endregion HintTextID
    
	/// <summary>
	/// Root of the NewPlayerTeach menu, found in Init; stages 39, 54 and 60 hide the whole menu
	/// through it, and stages 41, 55, 61 and 62 show it again.
	/// </summary>
	private static GameObject mUI = null;	
    /// <summary>
    /// Actor used to register the hint frame click handlers in Init.
    /// </summary>
    private static TActor mUIActor = null;
	
	/// <summary>
	/// Set at the end of Init and cleared by Free. While it is false, Update and SetNewPlayerStage
	/// return at once because the cached references below are not all assigned.
	/// </summary>
	public static bool mIsInitOver = false;
	
	/// <summary>
	/// Seconds left before SetNewPlayerStage accepts another advance; zero means ready.
	/// SetNewPlayerStage sets it to 0.05 and Update counts it down.
	/// </summary>
	private static float mNextIntervalTime = 0f;

	/// <summary>
	/// BoxCollider1 to BoxCollider4, given a new center and size at each stage from one row of
	/// mBoxCenter and mBoxSize.
	/// </summary>
	private static BoxCollider[] mTeachBoxCollider = new BoxCollider[4];
	
	/// <summary>
	/// Overlay object that is moved, scaled, shown and hidden per stage from mAlplaVec and
	/// mAlplaSize.
	/// </summary>
	private static GameObject mNewPlayerAlpha = null;
	
	/// <summary>
	/// Seven caption objects found by name in Init; stages 7 to 11 switch some of them on, and
	/// stages 39, 54 and 60 switch them all off.
	/// </summary>
	private static GameObject[] mTeachCaptionObj = new GameObject[7];//防止點王子、防止點背包按鈕、防止點東東、防止點【陣型】按鈕、防止點情報、防止點選單鍵、防止點寶箱

	/// <summary>
	/// Arrow 0 is the pointer that most stages move. Arrow 1 is shown only at stage 24 and hidden
	/// by the shared case from stage 15 on.
	/// </summary>
	private static GameObject[] mTeachArrowObj = new GameObject[2];//指向背包按鈕、彈出寶箱欄、指向避兵符道具
	/// <summary>
	/// Looping tween added to arrow 0 in Init. While it is enabled it drives the arrow's position,
	/// so stages that set that position directly expect it to be off: it is off until stage 14 and
	/// again from stage 41.
	/// </summary>
	private static TweenPosition mArrowTweenPos = null;	

	/// <summary>
	/// BoxCollider5 and BoxCollider6. They are disabled in Init, enabled only at stage 24 with row
	/// 8's extra entries, and disabled again at stage 25 by the shared case.
	/// </summary>
	private static BoxCollider[] mTeachBoxCollider2 = new BoxCollider[2];//給【陣型】不同陣型使用
					
	/// <summary>
	/// Normal hint frame, shown whenever the current stage's text is not empty, except at stage 17.
	/// </summary>
	private static GameObject mHintFrameObj = null;//對話欄
	/// <summary>
	/// Receives the text looked up through mHintTextID for the current stage.
	/// </summary>
	private static UILabel mHintLabel = null;//對話欄的文字
	/// <summary>
	/// NGUI click events need a collider, so turning this off stops taps on the frame from reaching
	/// ClickNextTeach. Showing a hint turns it on, and most arrow stages turn it off again.
	/// </summary>
	private static BoxCollider mHintBoxCollider = null;//對話欄的BoxCollider
	                                                       
    /// <summary>
    /// Alternate hint frame, used only for stage 17's text and hidden again at stage 18.
    /// </summary>
    private static GameObject mHintFrameObj_P = null;//對話欄
	/// <summary>
	/// Label inside the alternate frame that receives stage 17's text.
	/// </summary>
	private static UILabel	  mHintLabel_P = null;//對話欄的文字

	/// <summary>
	/// Set by PassTeach. When DefineProgram.mbInternal_Use is true, it sends every later
	/// SetNewPlayerStage call down the skip path instead of the normal stage layout.
	/// </summary>
	private static bool mIsPassTeach = false;//是否能跳過教學主流程
	
	/// <summary>
	/// Entry point once the menu is open: turns off Unity's multi-touch, so input is limited to a
	/// single touch, then runs Init through the engine's MonoBehaviour.
	/// </summary>
	public static void Finish_OpenMenu(TActor iUIActor)
	{
		UnityEngine.Input.multiTouchEnabled = false;
		
		// StartCoroutine runs Init up to its first yield right away, and Init only yields at its
		// end, so all setup is complete when this call returns.
		GGameEngine.Mono.StartCoroutine(Init(iUIActor));
	}

	/// <summary>
	/// Looks up every tutorial part by its exact child name under the menu, and finally registers
	/// the click handlers and sets mIsInitOver.
	/// </summary>
	public static IEnumerator Init(TActor iUIActor)
	{
		mUI = GGUIController.FindMenu("NewPlayerTeach").m_GameObject;

		// Child names BoxCollider1 to BoxCollider4 fill indices 0 to 3.
		for (int i = 0; i < mTeachBoxCollider.Length; i++) {
			mTeachBoxCollider[i] = mUI.FindChild("BoxCollider" + (i + 1)).GetComponent <BoxCollider> ();
		}
		
		//mTeachBoxCollider2給【陣型】不同陣型使用
        mTeachBoxCollider2[0] = mUI.FindChild("BoxCollider5").GetComponent <BoxCollider> ();
		// The extra colliders start disabled; only stage 24 turns them on.
		mTeachBoxCollider2[0].enabled = false;
        mTeachBoxCollider2[1] = mUI.FindChild("BoxCollider6").GetComponent <BoxCollider> ();
		mTeachBoxCollider2[1].enabled = false;

		mNewPlayerAlpha = mUI.FindChild("NewPlayerAlpha").gameObject;
		// Hidden until a stage positions and shows it.
		mNewPlayerAlpha.SetActive(false);

		mTeachCaptionObj[0] = mUI.FindChild("PetEgg").gameObject;
		mTeachCaptionObj[1] = mUI.FindChild("GoldCoin").gameObject;
		mTeachCaptionObj[2] = mUI.FindChild("Setting").gameObject;
        mTeachCaptionObj[3] = mUI.FindChild("OurHero").gameObject;
		mTeachCaptionObj[4] = mUI.FindChild("EnemyHero").gameObject;
		mTeachCaptionObj[5] = mUI.FindChild("OurHp").gameObject;
        mTeachCaptionObj[6] = mUI.FindChild("FriendHero").gameObject;

		mTeachArrowObj[0] = mUI.FindChild("Sprite (Share_arrow_1a)").gameObject;
		mTeachArrowObj[1] = mUI.FindChild("Sprite (Novice_arrow_01a)").gameObject;
        
		// The tween exists only on arrow 0; arrow 1 is never tweened.
		mArrowTweenPos = mTeachArrowObj[0].AddComponent <TweenPosition>();
		mArrowTweenPos.style = UITweener.Style.Loop;
		mArrowTweenPos.duration = 0.5f;
		// Left disabled so the positions set directly at stages 1 to 5 hold until stage 14 enables
		// it.
		mArrowTweenPos.enabled = false;
		
		mHintFrameObj = mUI.FindChild("hint_Frame").gameObject;	
		mHintFrameObj.SetActive(false);
        mHintLabel = mHintFrameObj.FindChild("word_Novice_01A").GetComponent <UILabel>();
		// Both hint labels and the alternate frame's "word_act_02A" label use the game manager's
		// system font.
		mHintLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent <UIFont>();
		mHintBoxCollider = mHintFrameObj.GetComponent <BoxCollider>();
		
        mHintFrameObj_P = mUI.FindChild("hint_Frame_P").gameObject;	
		mHintFrameObj_P.SetActive(false);
        mHintLabel_P = mHintFrameObj_P.FindChild("word_Novice_01A").GetComponent <UILabel>();
		mHintLabel_P.font = GGameEngine.GameMgr.mSysFontObj.GetComponent <UIFont>();
		mHintFrameObj_P.FindChild("word_act_02A").GetComponent <UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent <UIFont>();

        // Places the menu at z = -75 with unit scale.
        mUI.LocalPostion(new Vector3(0f, 0f, -75f));
		mUI.LocalScale(new Vector3(1f, 1f, 1f));
        
		mUIActor = iUIActor;
		// Clicks on either hint frame advance the tutorial through ClickNextTeach.
		mUIActor.OnUIClick("hint_Frame"  , ClickNextTeach, null); 
		mUIActor.OnUIClick("hint_Frame_P", ClickNextTeach, null);
		
		// Set last, so Update and SetNewPlayerStage never run against a partly filled set of
		// references.
		mIsInitOver = true;
        
		yield break;
	}
	
	/// <summary>
	/// Counts mNextIntervalTime down by frame time. At 60 fps (about 0.0167 s per frame), 0.05 s
	/// runs out on about the third frame.
	/// </summary>
	public static void Update()
	{
		if (!mIsInitOver) {return;}
		
		if (mNextIntervalTime != 0f) {
			mNextIntervalTime -= Time.deltaTime;
				
			if (mNextIntervalTime <= 0f) 
			{
				// Clamping matters because SetNewPlayerStage tests for exactly 0f; a negative
				// leftover would block every later advance.
				mNextIntervalTime = 0f;
			}
		}
	}

	/// <summary>
	/// Click handler for both hint frames: ignores the clicked object and advances one stage.
	/// </summary>
	public static void ClickNextTeach(object iObject)
	{
		SetNewPlayerStage();
	}

	/// <summary>
	/// Reads the saved stage, lays out the tutorial for it, raises it by one and saves it; the next
	/// call then handles the following stage.
	/// </summary>
	public static void SetNewPlayerStage()
	{
		if (!mIsInitOver) {return;}//表示後述參數還未準備完畢
		if (!DefineProgram.mIsOpenTeach) { return; }
		// During the interval, a click is dropped rather than queued.
		if (mNextIntervalTime != 0f) { return; }       

		// The stage logic runs only while the CommonSF flag checked with 3997 is not set; when
		// that flag is set, the block at the end closes the menu instead.
		if ( ! GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {
			//取出教學階段.
			rPlayerTeachSaveType tTeachData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
			if (tTeachData == null) {
				return;
			}
			
			Debug.Log("NowTeachStage:" + tTeachData.Stage.ToString());
			
			// Skip path: hides the menu and jumps forward. Stage 6 becomes 41 after experience
			// data is set and a game result for the current fight scene is sent. Stage 41 becomes
			// 63 and a finish-teach message is sent. Any other stage is saved back unchanged.
			if (DefineProgram.mbInternal_Use && mIsPassTeach) {
				mUI.SetActive(false);
				switch (tTeachData.Stage) {
				case 6:
					tTeachData.Stage = 41;
					GClearUI.SetExpData(GGameEngine.GameMgr.mBaseType.LV, GGameEngine.GameMgr.mBaseType.PlayerEXP);
					GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult (0, 
					                                  GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
					break;
				case 41:
					tTeachData.Stage = 63;
					if ( ! GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {
						GGameEngine.GameMgr.pSocketMgr.Send_34_15_FinishTeach ();
					}
					break;
				}
				//删除档案后. 重新储存
				GLoadFileMgr.pPlayerTeachSaveFile.DelData("1");
				GLoadFileMgr.pPlayerTeachSaveFile.AddData(1, tTeachData);
				return;//
			}
			
			//-----------------------
			if (tTeachData.Stage < 6 || tTeachData.Stage >= 41) {
				mNextIntervalTime = 0.05f;
			}
			
			// The hint text is chosen from the stage as read, before the switch raises it.
			if (tTeachData.Stage != 17) {
				mHintLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(mHintTextID[tTeachData.Stage]);
				// Empty text hides the frame, so those stages show only the arrow, overlay and
				// colliders. Refresh redraws the NGUI panel with the new text.
				if (mHintLabel.text != string.Empty) {
					mHintFrameObj.SetActive(true);
					mHintFrameObj.GetComponent <UIPanel>().Refresh();
					mHintBoxCollider.enabled = true;
				} else {
					mHintFrameObj.SetActive(false);
				}		
			} else {//指向場景1的時候用 Hint_Frame_P
				// The alternate frame is shown even when its text is empty, and the normal frame
				// is hidden.
				mHintLabel_P.text = GLoadFileMgr.pStringsFile.GetTextByID(mHintTextID[tTeachData.Stage]);
			
				mHintFrameObj_P.SetActive(true);
				mHintFrameObj_P.GetComponent <UIPanel>().Refresh();
				mHintFrameObj.SetActive(false);
			}
			
			// Each case lays out the stage it reads and then raises it by one. A stage with no
			// case, such as 0 or 63, is saved back unchanged.
			switch (tTeachData.Stage) {
			case 1://彈出寶箱欄:TL1
			case 2://指向背包按鈕:TL2
				//準備讓箭頭跟BOX COLLIDER同時出現，所以連上。
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[0][i];
					mTeachBoxCollider[i].size   = mBoxSize[0][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[0]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[0]);
				mNewPlayerAlpha.SetActive(true);
				// Turned off so that, at this step, taps on the frame do not reach ClickNextTeach.
				mHintBoxCollider.enabled = false;		
				mHintFrameObj.LocalPostion(mHintVec[0]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[5]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				mTeachArrowObj[0].SetActive(true);						
				tTeachData.Stage++;
				break;
			case 3://指向東東:TL6
			case 4://背包欄:TL7
			case 5://指向使用項目:TL8
				// Row and overlay index are Stage - 2, so stage 3 uses 1 and stage 5 uses 3. The
				// arrow moves to mArrowVec[Stage + 3], which is 6, 7 or 8.
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[tTeachData.Stage - 2][i];
					mTeachBoxCollider[i].size   = mBoxSize[tTeachData.Stage - 2][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[tTeachData.Stage - 2]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[tTeachData.Stage - 2]);
				// Only stage 3 moves the hint frame and turns off its collider.
				if (tTeachData.Stage == 3) {
					mHintFrameObj.LocalPostion(mHintVec[1]);
					mHintBoxCollider.enabled = false;	
				}
				mTeachArrowObj[0].LocalPostion(mArrowVec[tTeachData.Stage + 3]);
				tTeachData.Stage++;
				break;

			// Shared layout: every stage listed here uses collider row 4 and overlay 4, then sets
			// the per-stage visibility below.
			case 6:	//防止點王子 - 彈出寶箱欄
			case 7: //防止點背包按鈕
			case 8: //防止點東東

			case 9: //防止點【陣型】按鈕							
			case 10://防止點情報

			case 11://累積特異領域 - 防止點英雄
			case 12://遊戲設定 - 防止點寶箱


			case 13://防止點使用道具
			case 15://防止點【陣型】3 按鈕
			case 16://防止點【陣型】1 按鈕
			case 17://防止點逃跑鍵

			case 18://防止點【情報】按鈕&開啟情報頁面
			case 20://防止點【陣型】按鈕&開啟陣型頁面

			case 21://指向寶箱

			case 23://防止點設定
			case 25://防止點英雄

			case 26://指向背包

			case 27://指向設定
			case 28://指向英雄
							
			case 30://指向木乃伊道具
			case 31://防止點使用木乃伊道具

			case 33://分享

			case 34://防止點打開SNS鍵盤 

			case 36://防止點Start Battle
			case 37://【木乃伊】&【格林提醒木乃伊有彈的】&【坦克閃光】&【地雷火力被動】&【彈道干擾】
					
			case 39://防止點進入新手特異領域 
			case 54://防止點【陣型】3/16
			case 60://防止點【陣型】1/19
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[4][i];
					mTeachBoxCollider[i].size   = mBoxSize[4][i];; 
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[4]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[4]);
				// Hides the alternate frame that stage 17 showed.
				if (tTeachData.Stage == 18) {
					mHintFrameObj_P.SetActive(false);
				}
				// Stage 6 hides arrow 0. Stage 7 shows captions 0 and 1, and stage 9 shows
				// captions 3 and 6. Stages 8, 10 and 11 show caption Stage - 6 (2, 4 or 5). Stage
				// 12 shows the overlay again, and stage 13 changes nothing more.
				if (tTeachData.Stage < 14) {
					if (tTeachData.Stage < 12) {
						if (tTeachData.Stage == 7) {
							mTeachCaptionObj[0].SetActive(true);
							mTeachCaptionObj[1].SetActive(true);
						} else if (tTeachData.Stage == 9) {
							mTeachCaptionObj[3].SetActive(true);
							mTeachCaptionObj[6].SetActive(true);
						} else if (tTeachData.Stage !=6) {
							mTeachCaptionObj[tTeachData.Stage - 6].SetActive(true);
						} else {//防止在第6TL點到箭頭
							mTeachArrowObj[0].SetActive(false);
						}
					} else if (tTeachData.Stage == 12) {
						mNewPlayerAlpha.SetActive(true);
					}
				} else {
					// From stage 15 on, the overlay, both arrows and the extra colliders are
					// hidden. Stages 39, 54 and 60 also hide every caption and the whole menu,
					// which stages 41, 55 and 61 show again.
					mNewPlayerAlpha.SetActive(false);
					mTeachArrowObj[0].SetActive(false);
					mTeachArrowObj[1].SetActive(false);						
					for (int i = 0; i < mTeachBoxCollider2.Length; i++) {
						mTeachBoxCollider2[i].enabled = false;
					}
					if (tTeachData.Stage == 39 || tTeachData.Stage == 54 || tTeachData.Stage == 60) {
						for (int i = 0; i < mTeachCaptionObj.Length; i++) {
							mTeachCaptionObj[i].SetActive(false);
						}
						mUI.SetActive(false);
					}
				}
				tTeachData.Stage++;//嚴格來説是防止點【陣型】按鈕&開啟陣型頁面後才完成教學
				break;
			// Stages 14 and 29 use row 5, hide the overlay and start the tween. Arrow 0 then loops
			// from mArrowVec[0] to mArrowDest[0] every 0.5 s.
			case 14://指向寶箱
			case 29://
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[5][i];
					mTeachBoxCollider[i].size   = mBoxSize[5][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				mArrowTweenPos.enabled = true;
				mArrowTweenPos.from = mArrowVec[0];
				mArrowTweenPos.to   = mArrowDest[0];
				mTeachArrowObj[0].SetActive(true);						
				mNewPlayerAlpha.SetActive(false);
				tTeachData.Stage++;
				break;
			// The tween is still enabled from stage 14; this stage gives it new endpoints and
			// turns the arrow to 270 degrees.
			case 19://指向背包
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[6][i];
					mTeachBoxCollider[i].size   = mBoxSize[6][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,270f));
				mArrowTweenPos.from = mArrowVec[1];
				mArrowTweenPos.to   = mArrowDest[1];

				mTeachArrowObj[0].SetActive(true);						
				tTeachData.Stage++;
				break;
			// Row 7 with endpoint pair 2. The hint collider is turned off, so this step does not
			// advance from a frame tap.
			case 22://指向設定
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[7][i];
					mTeachBoxCollider[i].size   = mBoxSize[7][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				mArrowTweenPos.from = mArrowVec[2];
				mArrowTweenPos.to   = mArrowDest[2];
				mTeachArrowObj[0].SetActive(true);
				mHintBoxCollider.enabled = false;
				tTeachData.Stage++;
				break;
			// Row 8 has six entries: the first four go to the main colliders and the last two to
			// mTeachBoxCollider2. Arrow 1 is also shown.
			case 24://指向英雄
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[8][i];
					mTeachBoxCollider[i].size   = mBoxSize[8][i];
				}
				// i + 4 maps i = 0 and 1 to row 8's columns 4 and 5, the only columns past 3 in
				// either table.
				for (int i = 0; i < mTeachBoxCollider2.Length; i++) {
					mTeachBoxCollider2[i].enabled = true;
					mTeachBoxCollider2[i].center = mBoxCenter[8][i + 4];
					mTeachBoxCollider2[i].size   = mBoxSize[8][i + 4];
				}
				mTeachArrowObj[1].SetActive(true);
				tTeachData.Stage++;
				break;
			// Same row as stage 14, but the tween runs in reverse, from mArrowDest[0] to
			// mArrowVec[0], with the arrow turned to 270 degrees.
			case 32://指向寶箱
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[5][i];
					mTeachBoxCollider[i].size   = mBoxSize[5][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,270f));
				mArrowTweenPos.from = mArrowDest[0];
				mArrowTweenPos.to   = mArrowVec[0];
				mTeachArrowObj[0].SetActive(true);
				tTeachData.Stage++;
				break;
			case 35://指向分享
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[9][i];
					mTeachBoxCollider[i].size   = mBoxSize[9][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				mArrowTweenPos.from = mArrowVec[3];
				mArrowTweenPos.to   = mArrowDest[3];
				mTeachArrowObj[0].SetActive(true);
				// Besides moving the pointer, this step sets mSkillRound on the first pet button
				// of Puzzle.Self to 1.
				Puzzle.Self.mPetBtn[0].mSkillRound = 1;
				tTeachData.Stage++;
				break;
			// Row 10 with endpoint pair 4, arrow turned to 180 degrees.
			case 38://指特異領域
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[10][i];
					mTeachBoxCollider[i].size   = mBoxSize[10][i];
				}
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));				
				mArrowTweenPos.from = mArrowVec[4];
				mArrowTweenPos.to   = mArrowDest[4];
				mTeachArrowObj[0].SetActive(true);
				tTeachData.Stage++;
				break;
			// Only raises the stage; the menu stays hidden from stage 39 until stage 41.
			case 40://防止點95%...
				tTeachData.Stage++;
				break;				
			// Row Stage - 30 (11 to 14), overlay Stage - 36 (5 to 8) and arrow mArrowVec[Stage -
			// 32] (9 to 12). For example, stage 43 uses row 13, overlay 7 and arrow 11.
			case 41://BOSS台詞
			case 42://BOSS防止翻動對話
			case 43://BOSS防止點結束病圖片
			case 44://獎勵防止點離開
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[tTeachData.Stage - 30][i];
					mTeachBoxCollider[i].size   = mBoxSize[tTeachData.Stage - 30][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[tTeachData.Stage - 36]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[tTeachData.Stage - 36]);
				mNewPlayerAlpha.SetActive(true);
				// Stage 41 shows the menu hidden at stage 39 and stops the tween, so arrow
				// positions set directly from here on stay put.
				if (tTeachData.Stage == 41) {
					mUI.SetActive(true);
					mHintFrameObj.LocalPostion(mHintVec[2]);
					mArrowTweenPos.enabled = false;
					mTeachArrowObj[0].SetActive(true);
					mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));					
				} else if (tTeachData.Stage == 42) {
					mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));	
				} else {
					mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,0f));
				}
				mHintBoxCollider.enabled = false;
				mTeachArrowObj[0].LocalPostion(mArrowVec[tTeachData.Stage - 32]);//Back=9, Cont=10,Different Div=11
				tTeachData.Stage++;
				break;
			// Stages 45 and 49 reuse stage 4's row 2 and overlay 2, with the arrow at
			// mArrowVec[7].
			case 45://標記場景1.1右下王子網和左下王子 
			case 49://(經過TLx 現等於TL58.TL59,MAX)
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[2][i];
					mTeachBoxCollider[i].size   = mBoxSize[2][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[2]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[2]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[7]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				tTeachData.Stage++;
				break;		
			// Uses row 11 and overlay 5 like stage 41, with the arrow at mArrowVec[9] turned to
			// 180 degrees.
			case 46://防止點逃跑鍵
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[11][i];
					mTeachBoxCollider[i].size   = mBoxSize[11][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[5]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[5]);
				mNewPlayerAlpha.SetActive(true);
				mHintBoxCollider.enabled = false;
				mHintFrameObj.LocalPostion(mHintVec[2]);
				mTeachArrowObj[0].SetActive(true);
				mTeachArrowObj[0].LocalPostion(mArrowVec[9]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));
				tTeachData.Stage++;
				break;			
			// Stages 47 and 59 share row 22, overlay 16 and arrow entry 13.
			case 47://BOSS爆煞威脅 
			case 59://格林戰墓碑
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[22][i];
					mTeachBoxCollider[i].size   = mBoxSize[22][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[16]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[16]);
				mNewPlayerAlpha.SetActive(true);
				mHintBoxCollider.enabled = false;
				mTeachArrowObj[0].LocalPostion(mArrowVec[13]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				tTeachData.Stage++;
				break;
			// Pairs overlay position 18 with scale 8 and points the arrow at mArrowVec[22] with no
			// rotation.
			case 48://場景2待機
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[24][i];
					mTeachBoxCollider[i].size   = mBoxSize[24][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[18]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[8]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[22]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,0f));
				tTeachData.Stage++;
				break;			
			// Stages 50 to 53 step through rows 15 to 18, overlays 9 to 12 and arrow entries 14 to
			// 17 one at a time, with rotations 90, 0, 180 and 180.
			case 50://宣傳場景3
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[15][i];
					mTeachBoxCollider[i].size   = mBoxSize[15][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[9]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[9]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[14]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				tTeachData.Stage++;
				break;	
			case 51://指向教學 - 隨機取出格子 - 火箭
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[16][i];
					mTeachBoxCollider[i].size   = mBoxSize[16][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[10]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[10]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[15]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,0f));
				tTeachData.Stage++;
				break;
			case 52://宣傳特異領域
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[17][i];
					mTeachBoxCollider[i].size   = mBoxSize[17][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[11]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[11]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[16]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));
				tTeachData.Stage++;
				break;
			case 53://宣传特异领域火箭台＆道具火箭
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[18][i];
					mTeachBoxCollider[i].size   = mBoxSize[18][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[12]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[12]);
				mTeachArrowObj[0].LocalPostion(mArrowVec[17]);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));
				tTeachData.Stage++;
				break;
			// Row Stage - 36 (19 to 21), overlay Stage - 42 (13 to 15) and arrow Stage - 37 (18 to
			// 20). For example, stage 56 uses row 20, overlay 14 and arrow 19.
			case 55://格林介绍【特异领域】
			case 56://指向特异领域
			case 57://BOSS隨機
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[tTeachData.Stage - 36][i];
					mTeachBoxCollider[i].size   = mBoxSize[tTeachData.Stage - 36][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[tTeachData.Stage - 42]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[tTeachData.Stage - 42]);
				// Stage 55 shows the menu hidden at stage 54.
				if (tTeachData.Stage == 55) {
					mNewPlayerAlpha.SetActive(true);
					mUI.SetActive(true);
					mTeachArrowObj[0].SetActive(true);
					mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));
				} else {
					mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,90f));
				}
				mTeachArrowObj[0].LocalPostion(mArrowVec[tTeachData.Stage - 37]);
				mHintBoxCollider.enabled = false;
				tTeachData.Stage++;
				break;			
			// Same row 19 and overlay 13 as stage 55, with the arrow at mArrowVec[18].
			case 58://回教學
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[19][i];
					mTeachBoxCollider[i].size   = mBoxSize[19][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[13]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[13]);
				mNewPlayerAlpha.SetActive(true);
				mTeachArrowObj[0].SetActive(true);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));	
				mTeachArrowObj[0].LocalPostion(mArrowVec[18]);
				mHintFrameObj.LocalPostion(mHintVec[2]);
				tTeachData.Stage++;
				break;	
			// Shows the menu and opens textures 3 to 6 through GShow.OpenTextures, with
			// FinishTeach as the callback that runs stage 62. This call has set a 0.05 s interval,
			// so a callback that arrives before Update clears it is ignored.
			case 61://FINISH
				mUI.SetActive(true);
				int[] id = new int[] { 3,4,5,6 };
				GGameEngine.Mono.StartCoroutine(GShow.OpenTextures(id, FinishTeach));
				tTeachData.Stage++;
				break;
			// Last laid-out stage: sends the finish-teach message unless the flag is set, and
			// leaves the stage at 63, which has no case.
			case 62://指向精靈
				for (int i = 0; i < mTeachBoxCollider.Length; i++) {
					mTeachBoxCollider[i].center = mBoxCenter[23][i];
					mTeachBoxCollider[i].size   = mBoxSize[23][i];
				}
				mNewPlayerAlpha.LocalPostion(mAlplaVec[17]);
				mNewPlayerAlpha.LocalScale(mAlplaSize[17]);
				mNewPlayerAlpha.SetActive(true);
				mHintFrameObj.LocalPostion(mHintVec[2]);
				mHintBoxCollider.enabled = false;
				mUI.SetActive(true);
				if (! GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {
					GGameEngine.GameMgr.pSocketMgr.Send_34_15_FinishTeach();
				}
				mTeachArrowObj[0].SetActive(true);
				mTeachArrowObj[0].EulerAngles(new Vector3(0f,0f,180f));	
				mTeachArrowObj[0].LocalPostion(mArrowVec[21]);
				tTeachData.Stage++;
				break;	
			}
			//删除档案后. 重新储存
			GLoadFileMgr.pPlayerTeachSaveFile.DelData("1");
			GLoadFileMgr.pPlayerTeachSaveFile.AddData(1, tTeachData);
		}
		//-----------------------
		
		if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {
			GNewMainUI.PostMsgClick(null);
			GGUIController.CloseMenu("NewPlayerTeach");
		}
	}
	
	/// <summary>
	/// Callback from the stage 61 texture coroutine; advances to stage 62 through the usual guards.
	/// </summary>
	public static void FinishTeach(object iObject)
	{
		SetNewPlayerStage();
	}

	/// <summary>
	/// Moves the saved stage forward. It does nothing while the CommonSF flag is set. It sets
	/// mIsPassTeach before reading the record, so the flag holds even when the record is missing.
	/// </summary>
	public static void PassTeach()
	{
		if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {return;}
		mIsPassTeach = true;
		
		rPlayerTeachSaveType tTeachData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
		if (tTeachData == null) {
			return;
		}
		
		// Stages below 6 jump to 6, are saved, and a normal game is started for the first
		// NormalWar record with the main team index.
		if (tTeachData.Stage < 6) {
			tTeachData.Stage = 6;
			GLoadFileMgr.pPlayerTeachSaveFile.DelData("1");
			GLoadFileMgr.pPlayerTeachSaveFile.AddData(1, tTeachData);                
			// 取得第一場戰鬥ID                
			rNormalWarType tTypeNormalWar = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(0);
			GGameEngine.GameMgr.pSocketMgr.Send_32_1_NormalGame(tTypeNormalWar.ID, 
			                                                0u, 
			                                                GGameEngine.GameMgr.mBaseType.MainTeamIdx, 
			                                                0, 
			                                                0);
		} else if (tTeachData.Stage >= 41 && tTeachData.Stage < 63) {
			tTeachData.Stage = 63;
			if ( ! GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) {
				GGameEngine.GameMgr.pSocketMgr.Send_34_15_FinishTeach ();
			}
		}
	}
	
	/// <summary>
	/// Clears mIsInitOver first, so Update and SetNewPlayerStage stop before their references are
	/// destroyed. mUI, the overlay, the hint frames and the tween keep their references until Init
	/// assigns them again.
	/// </summary>
	public static void Free()
	{
		mIsInitOver = false;
		
		if (mTeachBoxCollider != null) {
			for (int i = 0; i < mTeachBoxCollider.Length; i++) {
				// Destroy on a BoxCollider removes only that component, not its GameObject.
				UnityEngine.GameObject.Destroy(mTeachBoxCollider[i]);
				mTeachBoxCollider[i] = null;
			}
		}
		
		if (mTeachCaptionObj != null) {
	        for (int i = 0; i < mTeachCaptionObj.Length; i++) {
	            // Caption and arrow entries are GameObjects, so these calls destroy the objects
	            // themselves.
	            UnityEngine.GameObject.Destroy(mTeachCaptionObj[i]);
	            mTeachCaptionObj[i] = null;
	        }
		}
		
		if (mTeachArrowObj != null) {
			for (int i = 0; i < mTeachArrowObj.Length; i++) {
				UnityEngine.GameObject.Destroy(mTeachArrowObj[i]);
				mTeachArrowObj[i] = null;
			}
		}
		
		if (mTeachBoxCollider2 != null) {
			for (int i = 0; i < mTeachBoxCollider2.Length; i++) {
				// Removes the two extra collider components, as with the first four.
				UnityEngine.GameObject.Destroy(mTeachBoxCollider2[i]);
				mTeachBoxCollider2[i] = null;
			}
		}
	}
}
