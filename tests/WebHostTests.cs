/*
 * Tests the service agent on port 55501, the NT ASP.NET host of the examples on 55502, and the
 * installer classes, all through real processes and sockets. Site copies the agent's folder to a
 * new place and makes HTTP calls with retries. Agent starts and stops the service under
 * mono-service. Each test waits for its port to be free before it ends.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading;
using Ralnero.Agent;
using Xunit;

namespace Tests
{
    public class WebHostTests
    {
        /// <summary>
        /// The page echoes the verb, the q parameter and the body inside braces, so "{GET a }"
        /// means a GET with q=a and an empty body.
        /// </summary>
        const string Page = "<%@ Page Language=\"C#\" %>{<%= Request.HttpMethod %> <%= Request.QueryString[\"q\"] %> <%= new System.IO.StreamReader(Request.InputStream).ReadToEnd() %>}";

        [Fact]
        public void AgentServesItsFolderOn55501AndFreesThePortOnStop()
        {
            string dir = Site.Copy();
            File.WriteAllText(Path.Combine(dir, "page.aspx"), Page);
            // The sizes of the plain and "_0" day logs are noted, so only lines from this run are
            // checked.
            long before = Paths.LogLength(""), hostBefore = Paths.LogLength("_0");
            using (new Agent(dir))
            {
                Assert.Equal("{GET a }", Site.Get(55501, "/page.aspx?q=a"));
                Assert.Equal("{POST c x=1&y=2}", Site.Post(55501, "/page.aspx?q=c", "application/x-www-form-urlencoded", "x=1&y=2"));
            }
            // Inside the character class, $ is literal, so [^$]* spans any text, newlines
            // included, between the start and stop lines, which must come in that order.
            Assert.Matches("Ralnero.Agent.Service started successfully[^$]*Ralnero.Agent.Service stopped successfully", Paths.LogSince("", before));
            Assert.Contains("Http server started, port=55501, dir=" + dir, Paths.LogSince("_0", hostBefore));
        }

        // The NT host runs in the example's process, which stops it or starts it again on Enter.
        [Fact]
        public void AspHostServesAPageAndAPostWithABodyAndAgainAfterARestart()
        {
            string dir = Site.Copy();
            File.WriteAllText(Path.Combine(dir, "page.aspx"), Page);
            // This runs "Examples.exe AspHost 55502 dir", and Program passes the whole argument
            // list on to the AspHost example.
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Paths.Repo, "examples", "bin", "Debug", "Examples.exe") + " AspHost 55502 " + dir);
            start.UseShellExecute = false;
            // Standard input is redirected so the test can press Enter in the example.
            start.RedirectStandardInput = true;
            using (Process process = Process.Start(start))
            {
                try
                {
                    Assert.Equal("{GET b }", Site.Get(55502, "/page.aspx?q=b"));
                    Assert.Equal("{POST c x=1&y=2}", Site.Post(55502, "/page.aspx?q=c", "application/x-www-form-urlencoded", "x=1&y=2"));
                    // The first Enter stops the host; the port must come free before the second
                    // Enter starts it again.
                    process.StandardInput.WriteLine();
                    Site.WaitUntilFree(55502);
                    process.StandardInput.WriteLine();
                    Assert.Equal("{GET d }", Site.Get(55502, "/page.aspx?q=d"));
                    // Closing standard input must free the port as well.
                    process.StandardInput.Close();
                    Site.WaitUntilFree(55502);
                }
                finally { Site.End(process); }
            }
        }

        [Fact]
        public void InstallUtilRunsTheServiceInstaller()
        {
            // installutil runs in the agent's build folder, so it finds Ralnero.Agent.exe there.
            ProcessStartInfo start = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe Ralnero.Agent.exe");
            start.WorkingDirectory = Site.Agent;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe can't block
                // installutil.
                Assert.Contains("OnCommitted", process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            // A TServiceInstaller built in the test process is inspected directly for the
            // service's name, start mode and account.
            Installer[] installers = new TServiceInstaller().Installers.Cast<Installer>().ToArray();
            ServiceInstaller service = installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("ralnero", service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
            Assert.Equal(ServiceAccount.LocalSystem, installers.OfType<ServiceProcessInstaller>().Single().Account);
        }
    }

    /// <summary>
    /// Copies of the agent's folder, which is also its site, and plain HTTP calls to them.
    /// </summary>
    static class Site
    {
        public static readonly string Agent = Path.Combine(Paths.Repo, "Ralnero.Agent", "bin", "Debug");

        public static string Copy()
        {
            string dir = Paths.TempDir();
            foreach (string file in Directory.GetFiles(Agent, "*", SearchOption.AllDirectories))
            {
                // The path relative to Agent is kept, so Agent/bin/x.dll is copied to
                // dir/bin/x.dll, with its folder created first.
                string target = Path.Combine(dir, file.Substring(Agent.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return dir;
        }

        public static string Get(int port, string path)
        {
            return Call(port, path, client => client.DownloadString(Url(port, path)));
        }

        public static string Post(int port, string path, string type, string body, string soapAction = null)
        {
            return Call(port, path, client =>
            {
                client.Headers[HttpRequestHeader.ContentType] = type;
                // The SOAPAction header is sent only when a value is given.
                if (soapAction != null) client.Headers["SOAPAction"] = soapAction;
                return client.UploadString(Url(port, path), body);
            });
        }

        static string Url(int port, string path) { return "http://127.0.0.1:" + port + path; }

        // The first call waits up to 30 s for the host to listen.
        static string Call(int port, string path, Func<WebClient, string> call)
        {
            // Every try uses a new WebClient. Only ConnectFailure is retried, 100 ms apart, until
            // i reaches 300. Other failures, such as an HTTP error status, and the last connect
            // failure go up to the caller at once.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        return call(client);
                }
                catch (WebException e) when (e.Status == WebExceptionStatus.ConnectFailure && i < 300)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public static void WaitUntilFree(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                // A connection that succeeds means something still listens. A SocketException,
                // such as a refused connection, means the port is free. After 100 tries, about 10
                // s, the test fails.
                try { new TcpClient("127.0.0.1", port).Close(); }
                catch (SocketException) { return; }
                Thread.Sleep(100);
            }
            Assert.Fail("port " + port + " is still taken");
        }

        // Mono can hang at exit after unloading an ASP.NET domain; such a process is killed.
        public static void End(Process process)
        {
            // The process gets 10 s to exit by itself.
            if (!process.WaitForExit(10000)) process.Kill();
        }
    }

    /// <summary>
    /// The agent started in dir as README says; Dispose stops it the same way, then waits for port
    /// 55501 to be free and the process to end.
    /// </summary>
    class Agent : IDisposable
    {
        /// <summary>
        /// The pid is kept as the text mono-service wrote into the lock file.
        /// </summary>
        string pid;

        public Agent(string dir)
        {
            string lockFile = Path.Combine(dir, "agent.lock");
            // -l names the lock file and -d sets the working directory, so the service serves its
            // own copied folder.
            Process.Start("mono-service", string.Format("-l:{0} -d:{1} {1}/Ralnero.Agent.exe", lockFile, dir)).WaitForExit();
            // Waits up to 10 s for the lock file; if it never shows up, ReadAllText throws.
            for (int i = 0; i < 100 && !File.Exists(lockFile); i++) Thread.Sleep(100);
            pid = File.ReadAllText(lockFile).Trim();
        }

        public void Dispose()
        {
            // A plain kill sends SIGTERM, which mono-service takes as a stop, so the service's
            // stop path runs.
            Process.Start("kill", pid).WaitForExit();
            Site.WaitUntilFree(55501);
            // On Linux, /proc/<pid> exists while the process lives; after about 10 s a SIGKILL
            // ends it.
            for (int i = 0; i < 100 && Directory.Exists("/proc/" + pid); i++) Thread.Sleep(100);
            if (Directory.Exists("/proc/" + pid)) Process.Start("kill", "-9 " + pid).WaitForExit();
        }
    }
}
