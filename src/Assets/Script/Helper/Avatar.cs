/*
 * Plays named clips on the legacy Animation component of the assigned role object. Every query
 * goes through GetState, which returns null when the role or its Animation is absent, so those
 * cases give 0, false or no playback.
 */
using UnityEngine;

/// <summary>
/// 角色模型的動畫播放(SangoAvatar 用)
/// </summary>
public class Avatar : MonoBehaviour
{
    public GameObject oRole;    // 角色模型

    public GameObject mRole
    {
        get { return oRole; }
    }

    private AnimationState GetState(string iAnim)
    {
        if (oRole == null || oRole.animation == null)
            return null;
        return oRole.animation[iAnim];
    }

    public bool IsPlaying(string iAnim)
    {
        return GetState(iAnim) != null && oRole.animation.IsPlaying(iAnim);
    }

    /// <summary>動畫長度(秒)</summary>
    public float GetAnimTime(string iAnim)
    {
        AnimationState aState = GetState(iAnim);
        return aState == null ? 0 : aState.length;
    }

    public int GetAnimLayer(string iAnim)
    {
        AnimationState aState = GetState(iAnim);
        return aState == null ? 0 : aState.layer;
    }

    public void PlayAnim(string iAnim)
    {
        PlayAnimSpeed(iAnim, 1f);
    }

    /// <summary>在 iTime 秒內播完</summary>
    public void PlayAnim(string iAnim, float iTime)
    {
        AnimationState aState = GetState(iAnim);
        if (aState == null)
            return;
        // Speed is clip length over the target time; for example, a 2 s clip played in 0.5 s runs
        // at speed 4. A target time of zero or less keeps speed 1.
        PlayAnimSpeed(iAnim, iTime > 0 ? aState.length / iTime : 1f);
    }

    public void PlayAnimSpeed(string iAnim, float iSpeed)
    {
        AnimationState aState = GetState(iAnim);
        if (aState == null)
            return;
        // The speed stays on the state, so a later plain PlayAnim sets it back to 1 through this
        // method.
        aState.speed = iSpeed;
        oRole.animation.Play(iAnim);
    }
}

/// <summary>
/// 動畫包(AnimBundle)中名為 "Anim" 的資源：包著一個動畫
/// </summary>
public class AnimHolder : Object
{
    public AnimationClip mContent;
}
