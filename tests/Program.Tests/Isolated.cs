using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

// Each game run gets fresh static state, as a new start of the Player would: the test's method runs in a new
// load context holding its own copy of the game's and the stand-ins' assemblies. The server stand-in (game and
// download server) is shared.
public static class Isolated
{
    static GameServer sServer;

    public static void Run(Type iType, string iMethod, params object[] iArgs)
    {
        if (sServer == null) { sServer = GameServer.Start(15800); GameServer.StartDownload(15801); }
        // Loading this test assembly again in a fresh context also loads fresh copies of the
        // game's assemblies it references, so every static starts over.
        Assembly aTests = new FreshContext().LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
        try
        {
            aTests.GetType(iType.FullName).GetMethod(iMethod).Invoke(null, iArgs);
        }
        catch (TargetInvocationException aError)
        {
            // Rethrows the test method's own exception with its stack intact, so the runner
            // reports the failing assertion rather than the reflection wrapper.
            ExceptionDispatchInfo.Capture(aError.InnerException).Throw();
        }
    }

    class FreshContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName iName)
        {
            string aPath = Path.Combine(AppContext.BaseDirectory, iName.Name + ".dll");
            // xunit stays in the default context so the Assert exceptions are the types the runner
            // knows. Returning null hands any assembly not found here back to the default context.
            return File.Exists(aPath) && !iName.Name.StartsWith("xunit") ? LoadFromAssemblyPath(aPath) : null;
        }
    }
}
