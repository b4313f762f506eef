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
using Ralnero.Web.Host.NT;
using Xunit;

namespace Tests
{
    public class WebHostTests
    {
        const string Page = "<%@ Page Language=\"C#\" %>{<%= Request.HttpMethod %> <%= Request.QueryString[\"q\"] %> <%= new System.IO.StreamReader(Request.InputStream).ReadToEnd() %>}";

        [Fact]
        public void AgentServesItsFolderOn55501AndFreesThePortOnStop()
        {
            string dir = Site.Copy();
            File.WriteAllText(Path.Combine(dir, "page.aspx"), Page);
            string lockFile = Path.Combine(dir, "agent.lock");
            Process.Start("mono-service", string.Format("-l:{0} -d:{1} {1}/Ralnero.Agent.exe", lockFile, dir)).WaitForExit();
            try
            {
                Assert.Equal("{GET a }", Site.Get(55501, "/page.aspx?q=a"));
                Assert.Equal("{POST c x=1&y=2}", Site.Post(55501, "/page.aspx?q=c", "application/x-www-form-urlencoded", "x=1&y=2"));
            }
            finally
            {
                Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit();
            }
            Site.WaitUntilFree(55501);
            string log = File.ReadAllText(Paths.LogFile(""));
            Assert.Contains("Ralnero.Agent.Service stopped successfully", log);
        }

        // The agent above runs the Linux host (Xsp), which ends its process when it stops; the NT
        // host runs here.
        [Fact]
        public void AspHostServesAPageAndAPostWithABody()
        {
            string dir = Site.Copy();
            File.WriteAllText(Path.Combine(dir, "page.aspx"), Page);
            Asp host = AspHost.Create(55502, "/", dir);
            host.Start();
            try
            {
                Assert.Equal("{GET b }", Site.Get(55502, "/page.aspx?q=b"));
                Assert.Equal("{POST c x=1&y=2}", Site.Post(55502, "/page.aspx?q=c", "application/x-www-form-urlencoded", "x=1&y=2"));
            }
            finally { host.Stop(); }
            Site.WaitUntilFree(55502);
        }

        [Fact]
        public void InstallUtilRunsTheServiceInstaller()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe Ralnero.Agent.exe");
            start.WorkingDirectory = Site.Agent;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                Assert.Contains("OnCommitted", process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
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
        public static readonly string Agent = Path.Combine(Paths.Repo, "004_RalneroAgent", "bin", "Debug");

        public static string Copy()
        {
            string dir = Paths.TempDir();
            foreach (string file in Directory.GetFiles(Agent, "*", SearchOption.AllDirectories))
            {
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
                if (soapAction != null) client.Headers["SOAPAction"] = soapAction;
                return client.UploadString(Url(port, path), body);
            });
        }

        static string Url(int port, string path) { return "http://127.0.0.1:" + port + path; }

        // The first call waits up to 30 s for the host to listen.
        static string Call(int port, string path, Func<WebClient, string> call)
        {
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
                try { new TcpClient("127.0.0.1", port).Close(); }
                catch (SocketException) { return; }
                Thread.Sleep(100);
            }
            Assert.Fail("port " + port + " is still taken");
        }
    }
}
