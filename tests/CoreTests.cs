/*
 * Tests the logger, ReflectionUtil.GetSpecificTypes and the custom-action launcher against real
 * files and processes. Paths finds the build output, the repository and the per-day log files.
 * Each test gets its own log name or folder from a GUID, so runs don't see each other's output.
 * LogLength and LogSince let a test read only what was logged after a given point.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Ralnero.Core;
using Ralnero.Web.Utils;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void LogReachesConsoleAndTheDaysFile()
        {
            // The suffix is "_t" plus 8 hex digits, so this run writes to a log file of its own
            // and leftovers from earlier runs can't satisfy the asserts.
            string hash = "_t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Paths.LogFile(hash);
            // The real console is kept so the finally block can restore it even when logging
            // throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                App.InitializeAppDomainAndLogger(hash);
                Log.WriteInfo("info {0}", 1);
                Log.WriteError("error {0}", 2);
                Log.WriteException(new InvalidOperationException("boom"), "exception {0}", 3);
                // A false condition must write nothing; the check below looks for "hidden" in both
                // outputs.
                Log.WriteInfoIf(false, "hidden");
                // The listeners are disposed before the file is read, and the loop walks a copy,
                // so disposal that changes Log.Listeners can't break it.
                foreach (LogListener listener in Log.Listeners.ToList()) listener.Dispose();
            }
            finally { Console.SetOut(console); }

            foreach (string text in new[] { output.ToString(), File.ReadAllText(file) })
            {
                Assert.Matches(@"\]\[Info\] info 1", text);
                Assert.Matches(@"\]\[Error\] error 2", text);
                Assert.Matches(@"\]\[Exception\] exception 3", text);
                Assert.Contains("System.InvalidOperationException: boom", text);
                Assert.DoesNotContain("hidden", text);
            }
            // The ^ anchors the first line. The console stamps only the time, as hh:mm:ss.fff,
            // while the file adds the date as yyyy-MM-dd.
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\.\d{3}\]\[Info\] info 1", output.ToString());
            Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}\]\[Info\] info 1", File.ReadAllText(file));
            File.Delete(file);
        }

        [Mark] class Marked { }
        class Unmarked { }
        class InheritsMark : Marked { }
        [Mark, Mark] class MarkedTwice { }

        /// <summary>
        /// AllowMultiple and Inherited make it possible to build a type with two marks and a type
        /// that only inherits one.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
        class MarkAttribute : Attribute { }

        [Fact]
        public void GetSpecificTypesListsExactlyTheTypesCarryingTheAttributeOnce()
        {
            string[] types = ReflectionUtil.GetSpecificTypes(typeof(CoreTests).Assembly, typeof(MarkAttribute));
            // Only Marked may be listed. InheritsMark only inherits the mark and MarkedTwice
            // carries it twice, so both are left out. Names are FullName, so a nested class shows
            // up as Tests.CoreTests+Marked.
            Assert.Equal(new[] { typeof(Marked).FullName }, types);
        }

        [Fact]
        public void CustomActionLaunchesSetupCmdFromItsFolder()
        {
            string dir = Paths.TempDir();
            foreach (string name in new[] { "Ralnero.CustomAction.exe", "Ralnero.Core.dll" })
                File.Copy(Path.Combine(Paths.Output, name), Path.Combine(dir, name));
            // setup.cmd writes its working directory into ran.txt, which is how the test sees
            // where it ran.
            File.WriteAllText(Path.Combine(dir, "setup.cmd"), "pwd > ran.txt\n");
            // The log's size is noted first, so only lines written by this launch are checked.
            long before = Paths.LogLength("_i");

            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(dir, "Ralnero.CustomAction.exe"));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            // The stubs folder goes ahead of the rest of PATH, so programs it holds are found
            // first.
            start.EnvironmentVariables["PATH"] = Path.Combine(Paths.Repo, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH");
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe can't
                // block the child.
                Assert.Contains("setup.cmd was launched", process.StandardOutput.ReadToEnd());
                process.WaitForExit();
            }
            string ran = Path.Combine(dir, "ran.txt");
            // Waits up to 50 × 100 ms = 5 s, since ran.txt may appear after the launcher has
            // exited.
            for (int i = 0; i < 50 && !File.Exists(ran); i++) Thread.Sleep(100);
            Assert.Equal(dir, File.ReadAllText(ran).Trim());
            Assert.Contains("setup.cmd was launched", Paths.LogSince("_i", before));
        }
    }

    static class Paths
    {
        /// <summary>
        /// Output is the test assembly's folder; Repo is three levels up, so repo/tests/bin/Debug
        /// gives repo.
        /// </summary>
        public static readonly string Output = Path.GetDirectoryName(typeof(Paths).Assembly.Location);
        public static readonly string Repo = Path.GetFullPath(Path.Combine(Output, "..", "..", ".."));

        public static string LogFile(string hash)
        {
            // The name is the day as yyyy-MM-dd followed by the suffix, so "_i" gives something
            // like logs/yyyy-MM-dd_i.log.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "quarolix", "ralnero", "logs", DateTime.Today.ToString("yyyy-MM-dd") + hash + ".log");
        }

        public static long LogLength(string hash)
        {
            // A missing file counts as length 0, so LogSince then reads from the start.
            return File.Exists(LogFile(hash)) ? new FileInfo(LogFile(hash)).Length : 0;
        }

        public static string LogSince(string hash, long offset)
        {
            // FileShare.ReadWrite lets the file open while a logger still has it open for writing.
            using (FileStream stream = new FileStream(LogFile(hash), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        public static string TempDir()
        {
            // Every call makes a new, empty folder, and nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "ralnero-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
