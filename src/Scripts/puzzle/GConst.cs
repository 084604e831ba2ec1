public class GConst
{
    /// <summary>CommonSF 旗標</summary>
    public enum E_CommonSF
    {
        eCommonSF_teachfinish1 = 3997,  // 新手教學完成
    }
}
