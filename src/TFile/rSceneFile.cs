/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rSceneType
{
    public ushort ID;
    /// <summary>
    /// Fog_Open is a byte, not a bool. The fog and ambient colours are split into byte channels of
    /// 0 to 255, and no method in this file combines them into a colour.
    /// </summary>
    public byte Fog_Open;
    public byte Fog_ColorR;
    public byte Fog_ColorG;
    public byte Fog_ColorB;
    public byte FogMode;
    public float FogDensity;
    public float FogStartDistance;
    public float FogEndDistance;
    public byte AmbientLightR;
    public byte AmbientLightG;
    public byte AmbientLightB;
    public float HaloStrength;
    public float FlareStrength;
}
//----------------------------------------------------
// 檔案主體
public class TSceneFile : TLoadFile<rSceneType>
{
    //---------------------------------------------------------------------
}
