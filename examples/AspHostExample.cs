using System;
using Ralnero.Core;
using Ralnero.Web.Host.NT;

namespace Examples
{
    static class AspHostExample
    {
        /// <summary>
        /// Serves the folder args[2] (its bin/ holds Ralnero.Web.Host.NT.dll, as the agent's
        /// folder does) on the port args[1]; each Enter stops it or starts it again, and the end of
        /// the input stops it.
        /// </summary>
        public static void Run(string[] args)
        {
            App.InitializeAppDomainAndLogger("_e");
            Asp host = AspHost.Create(int.Parse(args[1]), "/", args[2]);
            host.Start();
            Console.WriteLine("http://127.0.0.1:{0}/ serves {1}; press Enter to stop or start it", args[1], args[2]);
            bool listening = true;
            while (Console.ReadLine() != null)
            {
                if (listening) host.Stop(); else host.Start();
                listening = !listening;
            }
            if (listening) host.Stop();
        }
    }
}
