/// <summary>隊長技的對象(PetLSkill.Target)：1~5 屬性(PuzzleConst.ExcelElementTable 的順序)</summary>
public enum TargetList
{
    Fire = 1,
    Wood = 3,
    Earth = 4,
}
