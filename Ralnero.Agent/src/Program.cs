/*
 * Starts the agent as a Windows service: it first sets up the app domain and logger, then passes
 * one TService to the service control manager.
 */
using Ralnero.Web.Host;
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Configuration.Install;
using Ralnero.Core;

namespace Ralnero.Agent
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main()
        {
            App.InitializeAppDomainAndLogger(null);
            // Blocks until the service control manager stops the service, so Main returns only
            // after shutdown.
            ServiceBase.Run(new ServiceBase[] { new TService() });
        }

        static string GetRunningDir()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.WriteException(e.ExceptionObject as Exception, "Unhandled exception happened!");
        }
    }
}
