// Stand-in of the JsonFx.Json namespace, which the game imports and uses nothing from.
namespace JsonFx.Json
{
    internal static class Namespace { }
}
