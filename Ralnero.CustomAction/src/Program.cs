/*
 * Initializes logging, then starts setup.cmd through cmd and logs that it was launched.
 */
using Ralnero.Core;

namespace Ralnero.CustomAction
{
    class Program
    {
        static void Main(string[] args)
        {
            App.InitializeAppDomainAndLogger("_i");
            // Process.Start returns without waiting, so the script may still run after Main exits.
            System.Diagnostics.Process.Start("cmd", "/c setup.cmd");
            Log.WriteInfo("setup.cmd was launched");
        }
    }
}
