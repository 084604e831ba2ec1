/// <summary>DefineProgram.mLanguageID 的值</summary>
public static class LanguageDefine
{
    /// <summary>
    /// Must equal the number DefineProgram.mLanguageID holds for Hong Kong.
    /// </summary>
    public const int LAN_HK = 2;    // 香港
}
