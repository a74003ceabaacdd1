// Stand-in for the libraries the game only imports (RosettaUtility, JsonFx, Steamworks.NET, Final IK): their namespaces.
// A `using` of a namespace that lives in another assembly resolves only if that assembly holds a type in it,
// so each namespace gets one internal placeholder; the game uses nothing from them.

namespace RosettaUtility
{
    internal static class ImportedOnly
    {
    }
}

namespace JsonFx.Json
{
    internal static class ImportedOnly
    {
    }
}

namespace Steamworks
{
    internal static class ImportedOnly
    {
    }
}

namespace RootMotion.FinalIK
{
    internal static class ImportedOnly
    {
    }
}
