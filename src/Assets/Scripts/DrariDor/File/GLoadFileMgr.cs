/// <summary>
/// Holds one shared instance of each table reader and each save-file object in public static
/// fields, created by static field initializers, so every caller reaches the same data through
/// GLoadFileMgr. The fields run from table readers, through the shop, bonus, mark and post readers,
/// to the save files. Nothing here loads or saves. Callers do that through the instances; for
/// example, the war menu reads system save record 1 with GetRecordByID and stores it back with
/// AddData on pSystemSaveFile.
/// </summary>
public static class GLoadFileMgr
{
    public static TMonsterFile pMonsterFile = new TMonsterFile();
    public static TNormalWarFile pNormalWarFile = new TNormalWarFile();
    public static TStoryWarFile pStoryWarFile = new TStoryWarFile();
    public static TWeekWarFile pWeekWarFile = new TWeekWarFile();
    public static TSceneFile pSceneFile = new TSceneFile();
    public static TPersonalFile pPersonalFile = new TPersonalFile();
    public static TStringsFile pStringsFile = new TStringsFile();
    public static TPetFile pPetFile = new TPetFile();
    public static TPetSkillFile pPetSkillFile = new TPetSkillFile();
    public static TPetGrowFile pPetGrowFile = new TPetGrowFile();
    public static TPetLSkillFile pPetLSkillFile = new TPetLSkillFile();
    public static TRunWord pRunWord = new TRunWord();
    public static TSoundFile pSoundFile = new TSoundFile();
    public static TRemind pRemind = new TRemind();
    public static TSystemPostFile pSystemPostFile = new TSystemPostFile();
    public static TWarAvailPeriodFile pWarAvailPeriodFile = new TWarAvailPeriodFile();
    public static TSkillBuffFile pSkillBuffFile = new TSkillBuffFile();
    public static TStroyPicFile pStroyPicFile = new TStroyPicFile();
    public static TFirstSuccessFile pFirstSuccessFile = new TFirstSuccessFile();
    public static ThingFile pThingFile = new ThingFile();
    public static TServerListFile pServerListFile = new TServerListFile();
    public static TGasfaponCALFile pGasfaponCALFile = new TGasfaponCALFile();
    public static TPetUpCALFile pPetUpCALFile = new TPetUpCALFile();

    public static TMonSkillModeFile pMonSkillModeFile = new TMonSkillModeFile();
    public static TMonSkillFile pMonSkillFile = new TMonSkillFile();

    //----------------------Shop
    public static TPvPShop pPvPShop = new TPvPShop();
    //----------------------bouns
    public static TPvpBonusFile pPvpBonusFile = new TPvpBonusFile();
    public static TMark pMark = new TMark();
    public static TFBPost pFBPost = new TFBPost();


	public static TShopSaveFile pShopSaveFile = new TShopSaveFile();
	public static TSocietySaveFile pSocietySaveFile = new TSocietySaveFile();
	public static TPetBookSaveFile pPetBookSaveFile = new TPetBookSaveFile();
	public static TNewFrinedSaveFile pNewFriendSaveFile = new TNewFrinedSaveFile();
	public static TGetNewPetSavefile pGetNewPetSavefile = new TGetNewPetSavefile();
	public static TGetPetTimeSaveFile pGetPetTimeSaveFile = new TGetPetTimeSaveFile();
	public static TMailSaveFile pMailSaveFile = new TMailSaveFile();
	

	public static TAccountSaveFile pAccountSaveFile = new TAccountSaveFile();
	
	public static TFriendAppearSaveFile pFriendAppearSaveFile = new TFriendAppearSaveFile();

	public static TShowPicSaveFile pShowPicSaveFile = new TShowPicSaveFile();
	public static TPlayerTeachSaveFile pPlayerTeachSaveFile = new TPlayerTeachSaveFile();
	public static TSystemSaveFile pSystemSaveFile = new TSystemSaveFile();
	public static TLoginKindSaveFile pLoginKindSaveFile = new TLoginKindSaveFile();
	public static TFightSaveFile pFightSaveFile = new TFightSaveFile();
	public static TFirstGameSaveFile pFirstGameSaveFile = new TFirstGameSaveFile();
	public static TFortumoSaveFile pFortumoSaveFile = new TFortumoSaveFile();
	public static TFBAskSaveFile pFBAskSaveFile = new TFBAskSaveFile();
    public static TNotifiSaveFile pNotifiSaveFile = new TNotifiSaveFile();
}
