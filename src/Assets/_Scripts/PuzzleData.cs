/*
 * Holds small pieces of the puzzle scene: a record of one orb move from mSour to mDest, enemy
 * picture and HP-bar settings that depend on enemy size, and a component that bursts particles
 * from every emitter under its object.
 */
using UnityEngine;

/// <summary>
/// 宝珠移動的一筆記錄：從 mSour 換到 mDest
/// </summary>
public struct PuzzleMoveData
{
    public sRange mDest;
    public sRange mSour;
}

/// <summary>
/// 依怪物大小選用的圖與血條設定(Puzzle.mEmenyTable)
/// </summary>
public class rEmenyPic
{
    public float XSize;             // 怪物寬度上限
    public int XOffset;             // 血條左移量
    public float Blood_X;           // 血條寬度
    public string Blood_ForeGround; // 血條前景圖
    public float Blood_ForeX;       // 血條前景位置
    public float Blood_ForeY;

    /// <summary>
    /// XSize and Blood_X receive the int arguments widened to float.
    /// </summary>
    public rEmenyPic(int iXSize, int iYSize, int iXOffset, int iBlood_X, int iBlood_Y,
                     string iBlood_BackGround, string iBlood_ForeGround, float iBlood_ForeX, float iBlood_ForeY)
    {
        XSize = iXSize;
        XOffset = iXOffset;
        Blood_X = iBlood_X;
        Blood_ForeGround = iBlood_ForeGround;
        Blood_ForeX = iBlood_ForeX;
        Blood_ForeY = iBlood_ForeY;
    }
}

/// <summary>
/// 粒子效果：Emit 時噴出物件上所有的粒子
/// </summary>
public class ParticalController : MonoBehaviour
{
    private const int EmitNum = 10;     // 每次噴出的粒子數

    public void Emit()
    {
        // Activating the object first lets GetComponentsInChildren find the emitters, because by
        // default it skips inactive objects; each emitter it finds then sends EmitNum particles.
        gameObject.SetActive(true);
        foreach (ParticleEmitter aEmitter in GetComponentsInChildren<ParticleEmitter>())
            aEmitter.Emit(EmitNum);
    }
}
