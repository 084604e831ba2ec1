using UnityEngine;

/// <summary>
/// Skill  怪物使用之技能，非怪物技能之意
/// </summary>
public class TMonSkillFile : TLoadFile<rMonSkillType>
{
    public TMonSkillFile()
    {
    }
}
