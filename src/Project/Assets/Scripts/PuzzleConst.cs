/*
 * Static tuning data for the puzzle battle: board grid size and cell spacing, element kinds with
 * their colors and sprite names, animation timings, camera and enemy positions, pet and NPC ID
 * lists, and a PvP damage formula. Most fields are public static and not readonly, so any code can
 * change them at run time; the readonly ones stay fixed.
 */
using UnityEngine;

public static class PuzzleConst
{
    public static int MaxPvPRow = 5;

    public static Vector3 UIOrigPos = new Vector3(50f, 0, 0f);
    /// <summary>
    /// The board is 5 rows by 6 columns; PuzzleCollider uses MaxRow for cell positions and MaxCol
    /// for its button index.
    /// </summary>
    public static readonly int MaxRow = 5;
    public static readonly int MaxCol = 6;

    public static readonly int MaxPvPPoolRow = 15;
    public static readonly int MaxPvPPoolCol = 3;
    /// <summary>
    /// GetRowColPos adds RowLen per column and ColLen per row above MaxRow to OrigPos, so row 3,
    /// column 2 gives (-53, 213, -51).
    /// </summary>
    public static Vector3 OrigPos = new Vector3(-267f, -1f, 0);
    public static int RowLen = 107;
    public static int ColLen = 107;

    public static float ChangeElementTime = 0.05f;
    public static float ElementDisappearTime = 0.3f;
    public static float ElementDownTime = 0.35f;

    /// <summary>
    /// Reborn resets MaxPet + 1 pet buttons, which is 6 with this value.
    /// </summary>
    public static int MaxPet = 5;
    /// <summary>
    /// Element values run from None at 0 to CantUse at 8. Empty and Blue are aliases of None and
    /// Green, and DispelFlag at 255 lies outside that range. PuzzleAtkLight creates an effect only
    /// for values above zero.
    /// </summary>
    public enum eElement
    {
        None,
        Green,          //Jewelry_green_01a        
        Fire,           //Jewelry_fire_01a         
        Water,          //Jewelry_water_01a        
        Dark,           //Jewelry_dark_01a         
        Bright,         //Jewelry_light_01a        
        Heart,          //Jewelry_heart_01a        
        Rand,           //Q                         
        CantUse,
        DispelFlag = 255,Empty=0,Blue=1,
    }
    /// <summary>
    /// Six entries, matching MaxElement.
    /// </summary>
    public static byte[] ExcelElementTable = new byte[] { 2, 3, 1, 5, 4, 6 }; // 火   水   绿   光   暗   心
    public static int MaxElement = 6;           //除掉无属性的珠子的种类
    /// <summary>
    /// Seven colors in eElement order from None to Heart, with slot 0 used as the dispel color.
    /// </summary>
    public static Color[]EleColor = new Color[]
    {
        new Color(1, 1, 1, 1),    //dispel color
        new Color(0f / 255.0f, 255 / 255.0f, 9 / 255.0f, 1),  //green
        new Color(255 / 255.0f, 0f / 255.0f, 48 / 255.0f, 1), //fire
        new Color(0f / 255.0f, 169 / 255.0f, 255 / 255.0f, 1),//water
        new Color(253 / 255.0f, 76 / 255.0f, 236 / 255.0f, 1),//dark
        new Color(255 / 255.0f, 241 / 255.0f, 0f / 255.0f, 1),//bright
        new Color(255 / 255.0f, 0 / 255.0f, 255 / 255.0f, 1), //heart
    };
    /// <summary>
    /// Nine names in eElement order from None to CantUse; the None slot is empty.
    /// </summary>
    public static string[] EleName = new string[]{
        string.Empty,           //没有                  
        "Jewelry_green_01a",    //屬性_綠_霹靂草         
        "Jewelry_fire_01a",     //屬性_紅_赤火焰          
        "Jewelry_water_01a",    //屬性_藍_水晶流電        
        "Jewelry_dark_01a",     //屬性_暗_暗黑物質        
        "Jewelry_light_01a",    //屬性_白_飄飄白雲        
        "Jewelry_heart_01a",    //心            
        "Q",                    //隨機            
        "Jewelry_nouse_01a",
        };


     

    public static float JumpHitTime = 0.38f;                            //跳到指定位置的时间

    public static Vector3 JumpHitOrigPos = new Vector3(-265f, 130, -105);       //跳到指定位置的开始位
    public static Vector3 JumpHitJumpPos = new Vector3(-265f, 165, -105);       //跳到指定位置的跳跃位


    public static int MaxCombo = 99;
    public static float AtkLightTime = 0.35f;
    public static float ComboDisappearTime = 0.35f;
    public static float BloodMoveTime = 0.4f;

    public static int MaxEmeny = 5;


    public static Vector3 OrigComboScale = new Vector3(35, 35, 0);
    public static Vector3 OrigPvPComboScale = new Vector3(40, 60, 0);



    #region 怪物动作
    public static Vector3 FirstEnemyPos = new Vector3(-0.9661784f, 0.02785057f, 2.363888f);
    public static Vector3 SecondEnemyPos = new Vector3(-0.4861784f, 0.02785057f, 2.363888f);
    #endregion

    #region 血条动作
    public static Vector3 BloodDeltaOrigScale = new Vector3(40, 40, 0);
    #endregion

    #region WalkIn
    public static Vector3 WalkOrigPos = new Vector3(50f, 0.8714707f, 7.379146f);       //行走到屏幕外的位置开始位
    public static Vector3 WalkLastPos = new Vector3(50f, 0.8714707f, 2.105377f);        //行走到最后的位置
    public static Vector3 WalkBossPos = new Vector3(50f, 0.8714707f, -1.580464f);        //最后上场时的位置
    public static Vector3 WalkRot = new Vector3(12f, 180f, 0);
    public static Rect WalkViewPort = new Rect(0, 0.45f, 1, 0.6f);        //viewport资料
    public static float WalkTime = 1f;
    #endregion

    public static Vector3 EnemyRoundPos = new Vector3(0, 80, 0);

    public static Vector3 HitNumScale = new Vector3(35, 35, 1);


    public static Vector3 mBossAtkCameraPos = new Vector3(0f, 214f, 469f);
    public static Vector3 mBossAtkCameraRot = new Vector3(0f, 180f, 0f);
    public static int MaxMoveData = 20;

    //宠物技能用的时间
    public static float DragTime = 6f;
    /// <summary>
    /// PuzzleCursor shows its slider once the remaining drag time falls below this value. It sets
    /// the slider to remaining time over DragBarTime, so 1.5 s left gives 0.5.
    /// </summary>
    public static float DragBarTime = 3f;
    public static float DragExtraTime = 0f;
    public static float DragSetTime = 0f;
    public static float RoomMoveTime = .1f;         //宝珠移动的速度

    /// <summary>
    /// Eight rows, one for each level from 1 to 8, where each pair of consecutive levels shares the
    /// same two values.
    /// </summary>
    public static readonly sNPCLevelInfo[] NPCLevelInfo = new sNPCLevelInfo[]{
    new sNPCLevelInfo(1	,160	,180  ),
    new sNPCLevelInfo(2	,160	,180  ),
    new sNPCLevelInfo(3	,170	,200  ),
    new sNPCLevelInfo(4	,170	,200  ),
    new sNPCLevelInfo(5	,195	,210  ),
    new sNPCLevelInfo(6	,195	,210  ),
    new sNPCLevelInfo(7	,220	,230  ),
    new sNPCLevelInfo(8	,220	,230  ),    
    };
    public struct sNPCLevelInfo
    {
        public ushort Level;
        public ushort LSacle;
        public ushort MScale;
        public sNPCLevelInfo(ushort aLevel, ushort aLSacle, ushort aMScale)
        {
            Level = aLevel;
            LSacle = aLSacle;
            MScale = aMScale;
        }
    }

    /// <summary>
    /// Six pet IDs for PvE; PvPPet holds the same first five without the last.
    /// </summary>
    public static ushort[] PvEPet = new ushort[]
    {
        114,            //提米亚斯(风)
        20,             //亚历山大西亚(火)
        8,              //鲁德(冰)
        4,              //尼卡蒂亚(雷)
        12,             //耶尔莫(土)
        127,            //纳莱库(心)
    };

    public static ushort[] PvPPet = new ushort[]
    {
        114,            //提米亚斯(风)
        20,             //亚历山大西亚(火)
        8,              //鲁德(冰)
        4,              //尼卡蒂亚(雷)
        12,             //耶尔莫(土)
    };

    #region PvP Gag - NPC

    /// <summary>
    /// Eighteen rows of three to five NPC IDs each; some rows repeat an ID, so entries are not
    /// unique.
    /// </summary>
    public static readonly int[][] PvPNpcAy = new int[][]{
        new int[]{51,52,53,54},
        new int[]{172,173,174,173,172},
        new int[]{72,74,76},
        new int[]{75,171,16,171,75},
        new int[]{21,25,29,33,37},
        new int[]{171,168,167,169,170},
    
        new int[]{175,176,177,178,179},
        new int[]{181,182,183,184,185},        
        new int[]{186,187,188,189,190},
        new int[]{191,192,193,194,195},
        

        new int[]{94,96,98,100,102},        
        new int[]{105,108,111,114,117},
        new int[]{162,163,164,165,166},
        new int[]{78,80,20,82},
        
        
        new int[]{20032,147,12,157,20027},
        new int[]{129,93,4,143,131},
        new int[]{127,102,8,121,96},
        new int[]{159, 161, 159}
    };

    public static readonly Vector3 PvPPuzzlePanelPos = new Vector3(0, -209, 0);
    public static readonly Vector3 PvPBloodPos = new Vector3(0, -152, 0);
    public static readonly Vector3 PvPCardPos = new Vector3(0, 7, 100);
    public static readonly Vector3 RoomOrigPos = new Vector3(50f, 0f, 0f);

    public static readonly Vector3 PvPEnemyScale = new Vector3(0.0018f, 0.0025f, 0.0018f);
    public static readonly Vector3 PvPCameraOrigPos = new Vector3(50f, 0.58f, 4.58f);
    public static readonly Vector3 PvPCameraOrigRot = new Vector3(10f, 180, 0);


    public static readonly Vector3 PvPEnemyOrigPos = new Vector3(51.4f, 0.1f, 1.3f);
    public static readonly Vector3 PvPEnemyRowLen = new Vector3(-0.7f, 0, 0);
    public static readonly Vector3 PvPEnemyColLen = new Vector3(0, 0, -1f);
    public static readonly int CoverAlpha = 200;








    /// <summary>
    /// Five rows of seven particle names, one row per color from green to light, with no heart row;
    /// within a row, several neighbouring indexes share one name.
    /// </summary>
    public static readonly string[][] StarPartical = new string[][]{
        new string[]{"Star1-3_Green", "Star1-3_Green", "Star1-3_Green", "Star4_Green", "Star5_Green", "Star6-7_Green", "Star6-7_Green"},
        new string[]{"Star1-3_Fire", "Star1-3_Fire", "Star1-3_Fire", "Star4_Fire", "Star5_Fire", "Star6-7_Fire", "Star6-7_Fire"},
        new string[]{"Star1-3_Water", "Star1-3_Water", "Star1-3_Water", "Star4_Water", "Star5_Water", "Star6-7_Water", "Star6-7_Water"},
        new string[]{"Star1-3_Dark", "Star1-3_Dark", "Star1-3_Dark", "Star4_Dark", "Star5_Dark", "Star6-7_Dark", "Star6-7_Dark"},
        new string[]{"Star1-3_Light", "Star1-3_Light", "Star1-3_Light", "Star4_Light", "Star5_Light", "Star6-7_Light", "Star6-7_Light"},
    };

    #endregion

    /// <summary>
    /// 取得加伤值
    /// </summary>
    /// <param name="aAtk"></param>
    /// <param name="aEleNum"></param>
    /// <returns></returns>
    public static int GetPvPAtk(int aAtk, int aEleNum)
    {
        // Returns 0 when no elements were cleared. Otherwise each element beyond the first adds
        // 20% to aAtk and the result is floored, so aAtk 50 with 2 elements gives 60, and 1
        // element leaves aAtk unchanged.
        if (aEleNum < 1)        //没有爆珠
            return 0;
        float aAtkVa = 1;
        aEleNum = aEleNum - 1;
        aAtkVa += 0.2f * aEleNum;
        return Mathf.FloorToInt(aAtk * aAtkVa);
    }
}
