/*
 * Integration tests that run the site from a copied directory with an edited Web.config and call
 * its ASMX services over HTTP on port 55501, both as SOAP posts and as plain GETs. Serve prepares
 * each run's site and Agent, and the using blocks dispose it so every test gets a fresh server.
 * The second test points the MySql connection at a port it controls to force each failing state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    public class WebServicesTests
    {
        /// <summary>
        /// Sends a SOAP 1.1 request with an empty method element, so it only suits parameterless
        /// methods; the SOAPAction value is the service namespace plus the method name.
        /// </summary>
        static string Soap(string service, string method)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://services.example/\" /></soap:Body></soap:Envelope>";
            return Site.Post(55501, service, "text/xml; charset=utf-8", envelope, "\"http://services.example/" + method + "\"");
        }

        // Starts the agent on a copy of its site, its Web.config changed by edit.
        static Agent Serve(Func<string, string> edit, string page = null)
        {
            string dir = Site.Copy();
            string config = Path.Combine(dir, "Web.config");
            File.WriteAllText(config, edit(File.ReadAllText(config)));
            if (page != null) File.WriteAllText(Path.Combine(dir, "page.aspx"), page);
            return new Agent(dir);
        }

        [Fact]
        public void ServicesAndPageAnswerFromTheSite()
        {
            using (Serve(config => config, "<%@ Page Language=\"C#\" %><%= new Ralnero.Web.Services.MySql().GetVersion() %>"))
            {
                Assert.Contains("<HelloWorldResult>Hello World</HelloWorldResult>", Soap("/IGRP.asmx", "HelloWorld"));
                Assert.Contains("<GetMySqlStateResult>Running</GetMySqlStateResult>", Soap("/MySql.asmx", "GetMySqlState"));
                Assert.Matches(@"<Age>20</Age>\s*<Name>张三</Name>[\s\S]*<Age>19</Age>\s*<Name>李四</Name>[\s\S]*<Age>1</Age>\s*<Name>王五</Name>",
                    Site.Get(55501, "/MySql.asmx/GetPeople"));
                Assert.Matches("<form [^>]*id=\"form1\"", Site.Get(55501, "/DefaultPage.aspx"));

                // With -N -B the client prints bare tab-separated output without column names, so
                // the output is just the version text.
                ProcessStartInfo start = new ProcessStartInfo("mysql", "-N -B -e \"select version()\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                string server = Process.Start(start).StandardOutput.ReadToEnd().Trim();
                string version = Site.Get(55501, "/page.aspx");
                // The client prints the full server version, such as 8.0.36-log, while the page
                // must show only 8.0.36, the dotted prefix before the hyphen.
                Assert.Matches(@"^\d+\.\d+\.\d+$", version);
                Assert.StartsWith(version + "-", server);
            }
        }

        [Theory]
        [InlineData("NotInstalled")]
        [InlineData("Stopped")]
        [InlineData("Hang")]
        public void GetMySqlStateReportsTheServerThatWebConfigNames(string state)
        {
            // Nothing listens on a port just freed; a listener that never answers hangs the server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // For Stopped the freed port refuses connections; for Hang the listener stays open but
            // never answers, so the client waits until its timeout.
            if (state != "Hang") listener.Stop();
            // NotInstalled renames the MySql connection string entry; the other states redirect it
            // to the chosen port, and the timeout drops from 5 to 2 seconds to keep the Hang case
            // short.
            using (Serve(config => state == "NotInstalled" ? config.Replace("name=\"MySql\"", "name=\"Other\"")
                : config.Replace("Port=3306", "Port=" + port).Replace("Connection Timeout=5", "Connection Timeout=2")))
            {
                Assert.Contains("<GetMySqlStateResult>" + state + "</GetMySqlStateResult>", Soap("/MySql.asmx", "GetMySqlState"));
                // In every failing state GetVersion must still return a nil result rather than an
                // error.
                Assert.Contains("xsi:nil=\"true\"", Site.Get(55501, "/MySql.asmx/GetVersion"));
            }
            listener.Stop();
        }
    }
}
