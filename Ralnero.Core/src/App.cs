/*
 * Sets up process-wide logging at startup by storing a hash string as AppDomain data, replacing
 * Log's listeners with a console sink and a file sink, switching the working directory to the
 * entry assembly's folder, and routing unhandled exceptions to Log. CreateLogger reads the stored
 * hash back, so the SetData call must come before it runs.
 */
using System;
using System.IO;
using System.Reflection;

namespace Ralnero.Core
{
    public class App
    {
        public static void InitializeAppDomainAndLogger(string hash = null)
        {
            // Null becomes empty so the later ToString on the stored value has an object; the log
            // file name then carries no suffix.
            if (hash == null) hash = String.Empty;
            AppDomain.CurrentDomain.SetData(".appHash", hash);

            // Clearing first means a second call replaces the listeners instead of duplicating
            // every line.
            Log.Listeners.Clear();
            Log.Listeners.Add(new ConsoleLogListener());
            // CreateLogger runs here, after SetData above, because it reads the stored hash.
            Log.Listeners.Add(new TextWriterLogListener(CreateLogger()));

            SetRunningDirectory();
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        static void SetRunningDirectory()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, for example when hosted from unmanaged code; the
            // working directory is then left unchanged.
            if (assembly != null)
            {
                string rootDir = Path.GetDirectoryName(assembly.Location);
                Directory.SetCurrentDirectory(rootDir);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.WriteException(e.ExceptionObject as Exception,"Unhandled exception happened!");
        }


        static string CreateLogger()
        {
            /*Platform specific string*/
            string folderFormat = null;
            string fileFormat = null;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                folderFormat = @"{0}\QuaroLix\Ralnero\Logs";
                fileFormat = @"{0}\QuaroLix\Ralnero\Logs\{1}{2}.log";
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                folderFormat = @"{0}/quarolix/ralnero/logs";
                fileFormat = @"{0}/quarolix/ralnero/logs/{1}{2}.log";
            }
            /*End*/

            string folder = string.Format(folderFormat, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            // The date and hash are joined with no separator, so hash abc gives a file name of the
            // form yyyy-MM-ddabc.log, one file per day per hash.
            string file = string.Format(fileFormat, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Today.ToString("yyyy-MM-dd"), AppDomain.CurrentDomain.GetData(".appHash").ToString());
            return file;
        }
    }
}
