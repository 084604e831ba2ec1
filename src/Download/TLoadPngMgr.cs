/*
 * Builds NGUI atlases at runtime from images loaded through RMS, and keeps each one registered by
 * name together with its packed texture. A new atlas comes from SetAtlas: each image is loaded,
 * trimmed to its non-transparent bounds by CreateSprites, and packed by UpdateAtlas into one fresh
 * texture whose pixel rects become the atlas sprites. Adding images to an existing atlas repacks
 * everything, because ExtractSprites first copies the current sprites back out of the stored
 * packed texture. AddTexture fills atlases whose names contain a kind name up to
 * mEachAtlasMaxCount sprites before opening a numbered new one. UpdateTexture returns the packed
 * texture through the static mAtlasTex2D, which callers read right after UpdateAtlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TLoadPngMgr : BaseObject
{
    /// <summary>
    /// One image waiting to be packed: tex holds its possibly trimmed pixels, and rect receives its
    /// pixel placement once PackTextures has run.
    /// </summary>
    private class SpriteEntry
    {
        public Texture2D   tex;
        public Rect        rect;
        /// <summary>
        /// minX, maxX, minY and maxY count the transparent pixels trimmed from the left, right,
        /// bottom and top; AddSprite turns them into padding fractions.
        /// </summary>
        public int         minX;
        public int         maxX;
        public int         minY;
        public int         maxY;
        /// <summary>
        /// True when tex was created here by cropping or extracting, rather than being the loaded
        /// texture itself.
        /// </summary>
        public bool        temporaryTexture       = false;
    }

    /// <summary>
    /// Written by UpdateTexture with the newest packed texture and read right after UpdateAtlas to
    /// register it, so a later pack overwrites it.
    /// </summary>
    private static Texture2D mAtlasTex2D = null;   
    /// <summary>
    /// The three dictionaries share keys: an atlas name enters all of them in LoadPic and leaves
    /// all of them in DeleteAtlas.
    /// </summary>
    private Dictionary<string, UIAtlas>     mAtlas_Dict     = new Dictionary<string, UIAtlas>();
    private Dictionary<string, string>      mAtlasName_Dict = new Dictionary<string, string>();
    private Dictionary<string, Texture2D>   mTexture_Dict   = new Dictionary<string, Texture2D>();
    private string                          mAtlasName      = string.Empty;
    //===================================================================================
    static byte mEachAtlasMaxCount  = 100;
    public TLoadPngMgr(MonoBehaviour iMono)
    {
        // The coroutines below all run on this MonoBehaviour.
        mMono = iMono;
    }

    void Start()
    {

    }
	//載入並設定圖集
    public IEnumerator SetAtlas(List<string> iPicNames , string iAtlasName , int iMaxSize = 1024)
    {
        mAtlasName = iAtlasName;
        // The outer coroutine yields until LoadPic has finished, so the atlas is registered by the
        // time the caller resumes.
        yield return mMono.StartCoroutine(LoadPic(iPicNames , iAtlasName , iMaxSize));
    } 
	//載入並設定圖集
    public IEnumerator SetAtlas(string iPicNames , string iAtlasName , int iMaxSize = 1024)
    {
        List<string> aPicNames = new List<string>();
        mAtlasName = iAtlasName;
        aPicNames.Add(iPicNames);
        yield return mMono.StartCoroutine(LoadPic(aPicNames , iAtlasName , iMaxSize));
    } 
    /// <summary>
    /// Skips registration entirely when no image loads, so the atlas name stays free.
    /// Dictionary.Add throws if an atlas with the same name is already registered.
    /// </summary>
    IEnumerator LoadPic(List<string> iPicNames , string iAtlasName , int iMaxSize)
    {
        Shader shader               = Shader.Find("Unlit/Transparent Colored");
        List<string>    aPicNames   = new List<string>();
        // The UIAtlas needs a GameObject to live on, and it gets its own material with the
        // transparent unlit shader.
        GameObject aAtlasObj        = new GameObject();
        UIAtlas aAtlas              = aAtlasObj.AddComponent<UIAtlas>();
        aAtlas.spriteMaterial       = new Material(shader);
        for(int i = 0 ; i < iPicNames.Count ; i++)
        {
            // IndexOf returns the first occurrence, so only the first copy of a repeated name is
            // kept; for example ["a","b","a"] becomes ["a","b"].
            if(iPicNames.IndexOf(iPicNames[i]) != i)
                continue;

            aPicNames.Add(iPicNames[i]);
        }

        // Images that fail to load leave their slot null, and CreateSprites skips null slots.
        Texture2D[]     aTex2d                  = new Texture2D[aPicNames.Count];
        for(int i = 0 ; i < aPicNames.Count ; i++)
        {
            aTex2d[i]                           = null;
        }

        bool aIsHaveLoadPic     = false;

        for(int i = 0 ; i < aPicNames.Count ; i++)
        {
            // RMS reports its result through the shared mTempTex2D, so the value is read right
            // after each load, before the next load replaces it.
            yield return mMono.StartCoroutine(RMS.Inst.Load(mMono , aPicNames[i], typeof(Texture2D)));
            if(RMS.Inst.mTempTex2D == null)
                continue;

            aTex2d[i]                           = RMS.Inst.mTempTex2D;
            // Sprite names come from texture names in CreateSprites and AddSprite, so each texture
            // is renamed to the name it was requested by.
            aTex2d[i].name                      = aPicNames[i];
            aIsHaveLoadPic                      = true;
        }

        if(aIsHaveLoadPic == false)
            yield break;

        aAtlas.name             = iAtlasName;

        List<SpriteEntry> sprites = CreateSprites(aTex2d);
        // UpdateAtlas sets mAtlasTex2D, which is why the texture is registered only after this
        // call.
        UpdateAtlas(aAtlas , sprites);
        mAtlas_Dict.Add(iAtlasName  ,aAtlas);
        mAtlasName_Dict.Add(iAtlasName , iAtlasName);
        mTexture_Dict.Add(iAtlasName    , mAtlasTex2D);

        Resources.UnloadUnusedAssets();
    }

    //增加一張或數張圖到圖集中
    public IEnumerator AddTexture(List<string> iPicNames , string iAtlasKindName , int iMaxSize = 1024)
    {
        int aIdx                    = 0;
        bool    aIsCreateNew        = false;
        List<string>    aPicNames   = new List<string>();
        List<string>    aPicNames2  = new List<string>();
        string  aAtlasName          = string.Empty; 

        for(int i = 0 ; i < iPicNames.Count ; i++)
        {
            // A non-null atlas means the image is already there, so it is not added again.
            UIAtlas aAtlas     = GetAtlasByPicName(iPicNames[i] , iAtlasKindName);
            if(aAtlas == null)
            {
                aPicNames.Add(iPicNames[i]);
            }
        }

        for(int i = 0 ; i < aPicNames.Count ; i++)
        {
            // Searched again for every image, because each added image lowers the room left.
            aAtlasName = FindCanAddPicAtlasName(iAtlasKindName);
            if(aAtlasName == string.Empty)
            {
                // The counter is shared game-wide on GNewMainUI, so each new atlas gets a name
                // suffix the kind has not used; with kind "Pet" and counter 2 this gives "Pet3".
                GNewMainUI.mNowPetManualAtlasNo++;
                aAtlasName              = iAtlasKindName + GNewMainUI.mNowPetManualAtlasNo;
                aIsCreateNew            = true;
                aIdx                    = i;
                break;
            }

            yield return mMono.StartCoroutine(AddTextureToAtlas(aPicNames[i] , aAtlasName , 1024));
        }

        if(aIsCreateNew)
        {
            // Collects the image that found no room and every image after it, for example indices
            // 7 to 11 of 12 when aIdx is 7.
            for(int i = aIdx ; i < aPicNames.Count ; i++)
            {
                aPicNames2.Add(aPicNames[i]);
            }

            yield return mMono.StartCoroutine(SetAtlas(aPicNames2 , aAtlasName , 1024));
        }
    }
    //增加一張或數張圖到圖集中
    public IEnumerator AddTexture(string iPicNames , string iAtlasKindName , int iMaxSize = 1024)
    {
        // Only images not already in an atlas of this kind are loaded: they go into an atlas with
        // room, or into a newly numbered one.
        UIAtlas aAtlas     = GetAtlasByPicName(iPicNames , iAtlasKindName);
        if(aAtlas == null)
        {
            string aAtlasName   = FindCanAddPicAtlasName(iAtlasKindName);
            if(aAtlasName == string.Empty)
            {
                GNewMainUI.mNowPetManualAtlasNo++;
                aAtlasName  = iAtlasKindName + GNewMainUI.mNowPetManualAtlasNo;
                yield return mMono.StartCoroutine(SetAtlas(iPicNames , aAtlasName , 1024));
            }
            else
            {
                yield return mMono.StartCoroutine(AddTextureToAtlas(iPicNames , aAtlasName , 1024));
            }
        }        
    }

    //用圖片的名字找到對應的圖集
    public UIAtlas GetAtlasByPicName(string iPicName , string iAtlasKindName)//寵物年鑑已存在圖集才使用
    {
        UIAtlas aAtlas  = null;

        foreach(KeyValuePair<string, string> aKeyValue in mAtlasName_Dict)
        {
            if(aKeyValue.Key.Contains(iAtlasKindName) == false)
                continue;
            
            aAtlas          = mAtlas_Dict[aKeyValue.Key]; 
            for(int i = 0 ; i < aAtlas.spriteList.Count ; i++)
            {
                if(aAtlas.spriteList[i].name == iPicName)
                {
                    return aAtlas;
                }
            }
        }                

        return null;
    }

    /// <summary>
    /// Same search as GetAtlasByPicName, reduced to whether any matching atlas holds the picture.
    /// </summary>
    public bool CheckHavePicByPicName(string iPicName , string iAtlasKindName)//寵物年鑑新增圖集才使用
    {
        UIAtlas aAtlas  = null;

        foreach(KeyValuePair<string, string> aKeyValue in mAtlasName_Dict)
        {
            if(aKeyValue.Key.Contains(iAtlasKindName) == false)
                continue;
            
            aAtlas          = mAtlas_Dict[aKeyValue.Key]; 
            for(int i = 0 ; i < aAtlas.spriteList.Count ; i++)
            {
                if(aAtlas.spriteList[i].name == iPicName)
                    return true;
            }
        }                

        return false;
    }

    //找到可以增加圖片但尚未增加的圖集
    string FindCanAddPicAtlasName(string iAtlasKindName)//寵物年鑑增加圖集使用
    {
        string  aAtlasName          = string.Empty;
        UIAtlas aAtlas              = null;

        foreach(KeyValuePair<string, string> aKeyValue in mAtlasName_Dict)
        {
            if(aKeyValue.Key.Contains(iAtlasKindName) == false)
                continue;
            
            aAtlas          = mAtlas_Dict[aKeyValue.Key]; 
            // With the cap of 100, an atlas holding 99 sprites still qualifies and one holding 100
            // does not.
            if(aAtlas.spriteList.Count + 1 <= mEachAtlasMaxCount)
            {
                aAtlasName              = aAtlas.name;
            }
        }                                 
        
        return aAtlasName; 
    }

    IEnumerator AddTextureToAtlas(List<string> iPicNames , string iAtlasName , int iMaxSize = 1024)
    {
        mAtlasName = iAtlasName;
        yield return mMono.StartCoroutine(LoadAndAddPic(iPicNames , iAtlasName , iMaxSize));
    }

    IEnumerator AddTextureToAtlas(string iPicNames , string iAtlasName , int iMaxSize = 1024)
    {
        List<string>    aPicList    = new List<string>();
        aPicList.Add(iPicNames);
        mAtlasName          = iAtlasName;
        yield return mMono.StartCoroutine(LoadAndAddPic(aPicList , iAtlasName , iMaxSize));
    }

    /// <summary>
    /// Adds to a registered atlas by repacking old and new sprites together. The whole batch is
    /// dropped if it would push the atlas past the cap.
    /// </summary>
    IEnumerator LoadAndAddPic(List<string> iPicNames , string iAtlasName , int iMaxSize)
    {
        if(mAtlas_Dict.ContainsKey(iAtlasName) == false)
            yield break;

        UIAtlas aAtlas                  = mAtlas_Dict[iAtlasName];
        List<string>    aPicNames       = new List<string>();

        //檢查是否有重複的圖片
        for(int i = 0 ; i < iPicNames.Count ; i++)
        {
            // Names the atlas already holds are skipped, so a repeated add does not create a
            // duplicate sprite.
            if(aAtlas.GetSprite(iPicNames[i]) != null)
                continue;

            aPicNames.Add(iPicNames[i]);
        }

        //檢查加上新圖後是否會超過每塊圖集的最大圖片數量
        if(aAtlas.spriteList.Count + aPicNames.Count > mEachAtlasMaxCount)
            yield break;

        // Slots of images that fail to load stay null and are skipped by CreateSprites.
        Texture2D[]     aTexArray   = new  Texture2D[aPicNames.Count];
        bool    aIsHaveLoadPic      = false;
        for(int i = 0 ; i < aPicNames.Count ; i++)
        {
            yield return mMono.StartCoroutine(RMS.Inst.Load(mMono , aPicNames[i], typeof(Texture2D)));   //載入圖片
            if(RMS.Inst.mTempTex2D == null)
            {
                continue;
            }

            aTexArray[i]                     = RMS.Inst.mTempTex2D;
            aTexArray[i].name                = aPicNames[i];
            aIsHaveLoadPic                   = true;
        }

        if(aIsHaveLoadPic == false)
            yield break;

        // Only the new images are in the list at this point; ExtractSprites then appends every
        // existing sprite whose name is not among them.
        List<SpriteEntry> sprites = CreateSprites(aTexArray);
        ExtractSprites(aAtlas , sprites);        
        // The repack writes the new texture to mAtlasTex2D, which replaces the stored texture for
        // this atlas.
        UpdateAtlas(aAtlas , sprites);

        mAtlas_Dict[iAtlasName]     = aAtlas;
        mTexture_Dict[iAtlasName]   = mAtlasTex2D;
    }

    /// <summary>
    /// Performs the same duplicate and cap check as LoadAndAddPic without loading anything. The
    /// indexer throws KeyNotFoundException for an unknown atlas name.
    /// </summary>
    public bool CheckCanAddTextureInAtlas(List<string> iPicNames , string iAtlasName)
    {
        UIAtlas aAtlas                  = mAtlas_Dict[iAtlasName];
        List<string>    aPicNames       = new List<string>();

        //檢查是否有重複的圖片
        for(int i = 0 ; i < iPicNames.Count ; i++)
        {
            if(aAtlas.GetSprite(iPicNames[i]) != null)
                continue;

            aPicNames.Add(iPicNames[i]);
        }

        //檢查加上新圖後是否會超過每塊圖集的最大圖片數量
        if(aAtlas.spriteList.Count + aPicNames.Count > mEachAtlasMaxCount)
            return false;

        return true;
    }

    public bool CheckCanAddTextureInAtlas(string iPicNames , string iAtlasName)
    {
        UIAtlas aAtlas                  = mAtlas_Dict[iAtlasName];        

        UIAtlas.Sprite aTempSprite         = aAtlas.GetSprite(iPicNames);

        //檢查是否有重複的圖片 
        if(aTempSprite != null)
        {
            // A picture that is already present counts as addable even when the atlas is full.
            return true;
        }

        //檢查加上新圖後是否會超過每塊圖集的最大圖片數量
        if(aAtlas.spriteList.Count + 1 > mEachAtlasMaxCount)
            return false;

        return true;
    }

    /// <summary>
    /// Destroys the atlas GameObject and its packed texture, and removes the name from all three
    /// dictionaries; unknown names are ignored.
    /// </summary>
    public void DeleteAtlas(string iAtlasName)
    {
        if(mAtlas_Dict.ContainsKey(iAtlasName) == true)
        {
            Object.Destroy(mAtlas_Dict[iAtlasName].gameObject);
            mAtlas_Dict.Remove(iAtlasName);
        }
        if(mTexture_Dict.ContainsKey(iAtlasName) == true)
        {
            Object.Destroy(mTexture_Dict[iAtlasName]);
            mTexture_Dict.Remove(iAtlasName);
        }

        foreach(KeyValuePair<string, string> aKeyValue in mAtlasName_Dict)
        {
            if(aKeyValue.Key != iAtlasName)
                continue;

            string aAtlasName      = aKeyValue.Key; 
            mAtlasName_Dict.Remove(aAtlasName);
            // The break is required: changing a Dictionary during foreach invalidates the
            // enumerator, so the next MoveNext would throw.
            break;
        }
    }

    public UIAtlas GetAtlas(string iAtlasName)
    {
        if(mAtlas_Dict.ContainsKey(iAtlasName) == true)
        {
            return mAtlas_Dict[iAtlasName];
        }

        return null;
    }


    //================================================
    static Texture2D ResetPixels(Texture2D iTemptex)
    {
        Color32[] aPixels   = iTemptex.GetPixels32();
        int minX            = iTemptex.width;
        int minY            = iTemptex.height;
        int maxX            = 0;
        int maxY            = 0;
        int w               = iTemptex.width;
        int h               = iTemptex.height;

        Texture2D aTexture2D = iTemptex;
        // GetPixels32 stores rows from the bottom, so index y*w + x is column x of row y counted
        // upward.
        for (int y = 0, yw = h ; y < yw; ++y)
        {
            for (int x = 0, xw = w ; x < xw; ++x)
            {
                Color32 c = aPixels[y*xw + x];

                if (c.a != 0)
                {
                    if (y < minY) minY = y;
                    if (y > maxY) maxY = y;
                    if (x < minX) minX = x;
                    if (x > maxX) maxX = x;
                }
            }
        }        

        int aNewX   = maxX - minX + 1;
        int aNewY   = maxY - minY + 1;

        // For a fully transparent 64-wide texture aNewX is 0 - 64 + 1 = -63, so nothing is
        // cropped.
        if(aNewX > 0 && aNewY > 0 && aNewX != w && aNewY != h)
        {
            Color32[] aNewPixels = new Color32[aNewX * aNewY];
            for(int y = 0 ; y < aNewY ; y++)
            {
                for(int x = 0 ; x < aNewX ; x++)
                {   
                    int aOutIdx = (y)*aNewX + x;
                    int aIndx   = (minY + y)*w + (minX + x);

                    aNewPixels[aOutIdx] = aPixels[aIndx];
                }
            }

            iTemptex            = new Texture2D(aNewX , aNewY);
            iTemptex.name       = aTexture2D.name;
            iTemptex.SetPixels32(aNewPixels);
            iTemptex.Apply();
        }

        return iTemptex;
    }

    /// <summary>
    /// Rebuilds SpriteEntries for every sprite already in the atlas by copying its pixels out of
    /// the stored packed texture. Sprites whose names are in the incoming list are left out,
    /// because the new image replaces them.
    /// </summary>
    void ExtractSprites (UIAtlas atlas, List<SpriteEntry> sprites)
    {
        // Throws if the atlas has no stored texture; LoadAndAddPic only calls this for atlases
        // registered in both dictionaries.
        Texture2D atlasTex = mTexture_Dict[atlas.name];

        if (atlasTex != null)
        {
            // Automatically convert the sprites to pixel coordinates
            atlas.coordinates = UIAtlas.Coordinates.Pixels;

            Color32[] atlasPixels = null;
            int w = atlasTex.width;
            int h = atlasTex.height;
            List<UIAtlas.Sprite> sprList = atlas.spriteList;

            foreach (UIAtlas.Sprite sprite in sprList)
            {
                bool isIn = false;

                foreach (SpriteEntry entry in sprites)
                {
                    if (sprite.name == entry.tex.name)
                    {
                        isIn = true;
                        break;
                    }
                }

                if (isIn == false)
                {
                    // Read the atlas pixels once, when first needed
                    if (atlasPixels == null)
                    {
                        atlasPixels = atlasTex.GetPixels32();
                    }

                    Rect outer = sprite.outer;
                    // Clamping keeps the copy loop inside the texture array even when a rect
                    // overhangs the texture edge.
                    outer.xMin = Mathf.Clamp(outer.xMin , 0 , w);
                    outer.yMin = Mathf.Clamp(outer.yMin , 0 , h);   
                    outer.xMax = Mathf.Clamp(outer.xMax , 0 , w);
                    outer.yMax = Mathf.Clamp(outer.yMax , 0 , h);  

                    // Get the texture rectangle
                    int width    = Mathf.RoundToInt(outer.width);
                    int height   = Mathf.RoundToInt(outer.height);

                    // A rect that clamps to zero size has no pixels, so that sprite is dropped
                    // from the repacked atlas.
                    if(width == 0 || height == 0)
                        continue;

                    Color32[] newPixels = new Color32[width * height];
                    int startX          = Mathf.RoundToInt(outer.x);
                    // Sprite rects measure y downward from the top, while pixel rows count upward.
                    // With h 256 and an outer rect spanning y 10 to 42, startY is 214, and rows
                    // 214 to 245 hold that area.
                    int startY          = Mathf.RoundToInt(h - outer.yMax);

                    for (int y = 0; y < height; ++y)
                    {
                        for (int x = 0; x < width; ++x)
                        {
                            int idx                 = (y) * width + (x);
                            int alphaIndx           = (startY + y) * w + (startX + x);

                            newPixels[idx]          = atlasPixels[alphaIndx];
                        }
                    }

                    SpriteEntry se              = new SpriteEntry();
                    se.temporaryTexture         = true;
                    se.tex                      = new Texture2D(width, height);
                    se.tex.name                 = sprite.name;
                    se.rect                     = new Rect(0f, 0f, width, height);
                    se.tex.SetPixels32(newPixels);
                    se.tex.Apply();
                    // Padding is stored as a fraction of the sprite size; multiplying by width
                    // turns it back into a pixel count, which AddSprite divides again.
                    se.minX                     = Mathf.RoundToInt(sprite.paddingLeft     * width);
                    se.maxX                     = Mathf.RoundToInt(sprite.paddingRight    * width);
                    se.minY                     = Mathf.RoundToInt(sprite.paddingBottom   * height);
                    se.maxY                     = Mathf.RoundToInt(sprite.paddingTop      * height);
                    sprites.Add(se);
                }
            }
        }
    }

    /// <summary>
    /// Turns loaded textures into SpriteEntries trimmed to their non-transparent pixels. Null
    /// textures, textures that fail GetPixels32 and fully transparent textures produce no entry, so
    /// the list can be shorter than the input.
    /// </summary>
    static List<SpriteEntry> CreateSprites (Texture2D[] textures)
    {
        List<SpriteEntry> list = new List<SpriteEntry>();

        for (int i = 0; i < textures.Length; ++i)
        {
            Texture2D tex = textures[i];
            if (tex == null)
                continue;

            Color32[] pixels = null;
            try{
            // GetPixels32 throws when the texture is not readable; such an image is logged and
            // skipped.
            pixels  = tex.GetPixels32();
            }
            catch
            {
                Debug.Log(tex.name + "Is Not Read/Write");
                continue;
            }

            // Create a new sprite
            int minX             = tex.width;
            int minY             = tex.height;
            int maxX             = 0;
            int maxY             = 0;

            int w               = tex.width;
            int h               = tex.height;

            for (int y = 0, yw = h ; y < yw ; ++y)
            {
                for (int x = 0, xw = w ; x < xw ; ++x)
                {
                    Color32 c = pixels[y*xw + x];

                    if (c.a != 0)
                    {
                        if (y < minY) minY = y;
                        if (y > maxY) maxY = y;
                        if (x < minX) minX = x;
                        if (x > maxX) maxX = x;
                    }
                }
            }

            int aNewX   = maxX - minX + 1;
            int aNewY   = maxY - minY + 1;

            // A fully transparent image leaves minX at w and maxX at 0, so aNewX is at most zero
            // and no entry is made.
            if(aNewX > 0 && aNewY > 0)
            {
                SpriteEntry se  = new SpriteEntry();
                // This full-size rect is a placeholder; PackTextures overwrites it with the packed
                // position.
                se.rect         = new Rect(0f , 0f , tex.width , tex.height);//裁切範圍 
                                
                if(aNewX == w && aNewY == h)
                {
                    // Nothing was trimmed, so the loaded texture is used directly and the trim
                    // counts stay at zero.
                    se.tex      = tex;
                    se.temporaryTexture  = false ; 
                }
                else
                {
                    Color32[] aNewPixels = new Color32[aNewX * aNewY];
                    for(int y = 0 ; y < aNewY ; y++)
                    {
                        for(int x = 0 ; x < aNewX ; x++)
                        {   
                            int aOutIdx = (y)*aNewX + x;
                            int aIndx   = (minY + y)*w + (minX + x);

                            aNewPixels[aOutIdx] = pixels[aIndx];
                        }
                    }

                    se.temporaryTexture  = true ;
                    se.tex                      = new Texture2D(aNewX , aNewY);
                    se.tex.name                 = tex.name;
                    se.tex.SetPixels32(aNewPixels);
                    se.tex.Apply();

                    se.minX                     = (minX);
                    // Right trim is what remains after the kept width and the left trim: with w
                    // 100 and opaque columns 10 to 79, aNewX is 70, minX is 10 and maxX is 100 -
                    // 70 - 10 = 20.
                    se.maxX                     = (w - aNewX - minX);
                    se.minY                     = (minY);
                    // Rows count from the bottom, so minY is the bottom trim and maxY is the top
                    // trim.
                    se.maxY                     = (h - aNewY - minY);
                }

                list.Add(se);
            }
        }

        return list;
    }

    // Helper function that replaces sprites within the atlas
    static void UpdateAtlas (UIAtlas atlas, List<SpriteEntry> sprites)
    {
        // UpdateTexture must come first, because it fills each entry's rect that ReplaceSprites
        // copies into the sprites. An empty list leaves an atlas with no sprites and no texture.
        if (sprites.Count > 0)
        {
            UpdateTexture(atlas, sprites);
            ReplaceSprites(atlas, sprites);
        }
        else
        {
            atlas.spriteList.Clear();
            atlas.spriteMaterial.mainTexture = null;
        }
        atlas.MarkAsDirty();
    }

    /// <summary>
    /// Packs every entry into one texture, then copies it through a PNG encode into a new RGBA32
    /// texture with trilinear filtering, clamp wrap and anisotropic level 4.
    /// </summary>
    static void UpdateTexture (UIAtlas atlas, List<SpriteEntry> sprites)
    {
        Texture2D tex       = atlas.texture as Texture2D;

        // A 1x1 texture is enough, because PackTextures resizes it to fit the packed result.
        tex = new Texture2D(1,1 , TextureFormat.ARGB32 , false); 

        // Create a new texture
        PackTextures(tex, sprites);
        Texture2D aNewTex = new Texture2D(1 , 1 , TextureFormat.RGBA32 , false);
        aNewTex.anisoLevel = 4 ;
        aNewTex.filterMode = FilterMode.Trilinear ;
        aNewTex.wrapMode = TextureWrapMode.Clamp ;

        // LoadImage resizes aNewTex to the dimensions of the encoded PNG.
        aNewTex.LoadImage(tex.EncodeToPNG());

        // Update the texture atlas
        atlas.spriteMaterial.mainTexture = aNewTex;
        mAtlasTex2D = aNewTex;
    }

    /// <summary>
    /// Updates or adds one sprite per entry in the atlas's own list, then removes every sprite that
    /// no entry produced.
    /// </summary>
    static void ReplaceSprites (UIAtlas atlas, List<SpriteEntry> sprites)
    {
        List<UIAtlas.Sprite> oldSprites = atlas.spriteList;
        List<UIAtlas.Sprite> newSprites = new List<UIAtlas.Sprite>();

        // Automatically convert the sprites to pixel coordinates
        atlas.coordinates = UIAtlas.Coordinates.Pixels;

        // Run through all the textures we added and add them as sprites to the atlas
        for (int i = 0; i < sprites.Count; ++i)
        {
            SpriteEntry se  = sprites[i];
            UIAtlas.Sprite sprite =  AddSprite(oldSprites , se);
            newSprites.Add(sprite);
        }

        // Walks backward so RemoveAt does not shift the indices that are still to be checked.
        for (int i = oldSprites.Count; i > 0; )
        {
            UIAtlas.Sprite sp = oldSprites[--i];
            if (!newSprites.Contains(sp)) oldSprites.RemoveAt(i);
        }
        
        // Mark the atlas as dirty so it gets saved properly
        atlas.MarkAsDirty();
    }

    /// <summary>
    /// Reuses a sprite with the same name when one exists, keeping its inner border widths but
    /// clamping them inside the new outer rect; otherwise it appends a new sprite whose inner rect
    /// equals its outer rect.
    /// </summary>
    static UIAtlas.Sprite AddSprite (List<UIAtlas.Sprite> sprites, SpriteEntry se)
    {
        UIAtlas.Sprite sprite   = null;
        for (int j = 0; j < sprites.Count; ++j)
        {
            if (sprites[j].name == se.tex.name)
            {
                sprite = sprites[j];
                break;
            }
        }

        if (sprite != null)
        {
            float aPL = sprite.inner.xMin - sprite.outer.xMin;
            float aPR = sprite.inner.yMin - sprite.outer.yMin;
            float aPB = sprite.outer.xMax - sprite.inner.xMax;
            float aPT = sprite.outer.yMax - sprite.inner.yMax;

            //====================================================
            sprite.outer        = se.rect;
            sprite.inner        = se.rect;
            sprite.inner.xMin   = Mathf.Max(sprite.inner.xMin + aPL , sprite.outer.xMin);
            sprite.inner.yMin   = Mathf.Max(sprite.inner.yMin + aPR , sprite.outer.yMin);
            sprite.inner.xMax   = Mathf.Min(sprite.inner.xMax - aPB , sprite.outer.xMax);
            sprite.inner.yMax   = Mathf.Min(sprite.inner.yMax - aPT , sprite.outer.yMax);
        }
        else
        {
            sprite              = new UIAtlas.Sprite();
            sprite.name         = se.tex.name;
            sprite.outer        = se.rect;
            sprite.inner        = se.rect;
            sprites.Add(sprite);
        }
        
        // The floor of 1 prevents division by zero. With se.minX 10 and an outer width of 70,
        // paddingLeft is 10 / 70, about 0.143.
        float w = Mathf.Max(1f , sprite.outer.width);
        float h = Mathf.Max(1f , sprite.outer.height); 

        sprite.paddingLeft      = se.minX / w;
        sprite.paddingRight     = se.maxX / w;
        sprite.paddingTop       = se.maxY / h;
        sprite.paddingBottom    = se.minY / h;
        
        return sprite;
    }        

    /// <summary>
    /// Places every entry into tex with 1 pixel of spacing and a size limit of 1024. Unity scales
    /// textures down when they do not fit, and the returned rects follow the order of the input
    /// textures.
    /// </summary>
    static void PackTextures (Texture2D tex, List<SpriteEntry> sprites)
    {
        Texture2D[] textures    = new Texture2D[sprites.Count];
        Rect[] rects;
        for (int i = 0; i < sprites.Count; ++i)
        {
            textures[i]             = sprites[i].tex;                
        }
        
        rects                       = tex.PackTextures(textures , 1 , 1024);     

        for (int i = 0; i < sprites.Count; ++i)
        {
            // PackTextures returns rects as 0 to 1 fractions of the texture; these are converted
            // to pixel rects measured against the packed texture's final size.
            sprites[i].rect         = NGUIMath.ConvertToPixels(rects[i], tex.width, tex.height, true);
        }
    }
}
