/// <summary>
/// Declares a load-source enum plus structs that record per-type object counts and memory use.
/// </summary>
public enum LoadType
{
    None,
    Res,
    Ast
}
internal struct UnityTypeInfo
{
    public string TypeName;
    public System.Type ObjectType;
    public int ObjectCount;
    public long MemoryUsed;
    public long MaxMemoryUsed;
}
internal struct UsedTypeOverView
{
    public System.Type type;
    public long Count;
}
