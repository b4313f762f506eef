/*
 * Hosts an ASP.NET application on HttpListener. Create builds an Asp inside an ASP.NET application
 * domain, binds it to a port and returns it. Start opens the listener and runs one worker thread
 * that serves requests one at a time through HttpRuntime. Stop aborts that thread, closes the
 * listener and prepares a fresh thread. Start and Stop must alternate, since each throws in the
 * wrong listening state.
 */
using System;
using System.Net;
using System.Threading;
using System.Web;

using Ralnero.Core;

namespace Ralnero.Web.Host.NT
{
    public class AspHost
    {
        public static Asp Create(int port, string vpath, string ppath)
        {
            Log.WriteInfo(
                "Try to create http server, port={0}, virtualDir={1}, physicalDir={2}",
                port, vpath, ppath);

            // The Asp is created in the application domain that ApplicationHost sets up for vpath
            // and ppath, so the caller holds a proxy to it.
            Asp host = (Asp)System.Web.Hosting.ApplicationHost.CreateApplicationHost(
                typeof(Asp), vpath, ppath);
            host.Initialize(null, port, vpath, ppath);

            return host;
        }
    }

    public class Asp : MarshalByRefObject, IWebHost
    {
        HttpListener listener;

        Thread worker;

        public Asp()
        {
            App.InitializeAppDomainAndLogger("_0");

            listener = new HttpListener();
            worker = new Thread(ProcessRequestWorker);
        }

        public void Initialize(object app, int port, string vpath, string ppath)
        {
            // Clearing first means a repeated call replaces the port instead of adding a second
            // prefix; the + wildcard accepts any host name on that port.
            listener.Prefixes.Clear();
            listener.Prefixes.Add(string.Format("http://+:{0}/", port));
        }

        public void Start()
        {
            if (listener.IsListening)
                throw new Exception("Host has already been listening");

            listener.Start();
            worker.Start();

            Log.WriteInfo("Http server started");
        }

        public void Stop()
        {
            if (!listener.IsListening)
                throw new Exception("Host is not in listening state");

            if (worker.IsAlive)
                worker.Abort();

            listener.Stop();
            // An ended thread cannot be started again, so the next Start gets a new one.
            worker = new Thread(ProcessRequestWorker);

            Log.WriteInfo("Http server stopped");
        }

        void ProcessRequest()
        {
            // GetContext blocks until a request arrives, so each call serves exactly one request.
            HttpListenerContext ctx = listener.GetContext();

            string path = ctx.Request.Url.LocalPath.TrimStart('/');
            string query = ctx.Request.Url.Query.TrimStart('?');

            Log.WriteInfo(
                ctx.Request.HttpMethod + " " + ctx.Request.Url.ToString()
            );

            try
            {
                HttpRuntime.ProcessRequest(new HttpListenerWorkerRequest(ctx));
            }
            catch (Exception ex)
            {
                // Page errors are logged and swallowed so the worker loop keeps serving.
                Log.WriteException(ex, "Error occured on processing page.");
            }
        }

        void ProcessRequestWorker()
        {
            // The loop ends once Stop closes the listener.
            while (listener.IsListening)
            {
                // The abort in Stop may not reach a worker waiting in GetContext; closing the
                // listener then ends that wait with this exception.
                try
                {
                    ProcessRequest();
                }
                catch (HttpListenerException)
                {
                }
            }
        }
    }
}
