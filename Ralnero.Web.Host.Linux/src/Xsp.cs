namespace Ralnero.Web.Host.Linux {
    using System;
    using System.Net;
    using System.IO;
    using Mono.WebServer;
    using Ralnero.Core;

    #region Xsp
    /// <summary>
    /// Xsp.
    /// </summary>
    public class Xsp:MarshalByRefObject, IWebHost {
        /// <summary>
        /// Null until Initialize runs, so Start and Stop both throw before then.
        /// </summary>
        ApplicationServer server;

        #region public Xsp()
        /// <summary>
        /// Initializes a new instance of the Xsp class.
        /// </summary>
        public Xsp() {
			// Runs in the new domain when CreateInstanceAndUnwrap builds this object, so logging
			// is set up there before Initialize.
			App.InitializeAppDomainAndLogger("_0");
        }
        #endregion

        #region public void Initialize(object app, int port, string vpath, string ppath)
        /// <summary>
        /// Initialize the Xsp.
        /// </summary>
        /// <param name="app">The app</param>
        /// <param name="port">The port</param>
        /// <param name="vpath">The virtual path</param>
        /// <param name="ppath">The physical path</param>
        public void Initialize(object app, int port, string vpath, string ppath) {
            // Unlike the source in XspHost.Create, this one is kept alive by the server for the
            // whole life of the instance.
            XSPWebSource wso = new XSPWebSource(IPAddress.Any, port, true);
            server = new ApplicationServer(wso);
            server.Verbose = false;
            server.SingleApplication = true;
            server.AddApplicationsFromCommandLine("/:.");
            // Reuses the host created in XspHost.Create; null if app is not an IApplicationHost.
            server.AppHost = app as IApplicationHost;
        }
        #endregion

        #region public void Start()
        /// <summary>
        /// Starts the Xsp.
        /// </summary>
        public void Start() {
            if (server != null) {
                server.Start(true, 500);
                // Logs the server's own port together with the process working directory.
                Log.WriteInfo("Http server started, port={0}, dir={1}",
                                    server.Port, Directory.GetCurrentDirectory());
            }
			else throw new NullReferenceException("Cannot start xsp since ApplicationServer is null");
        }
        #endregion

        #region public void Stop()
        /// <summary>
        /// Stops the Xsp.
        /// </summary>
        public void Stop() {
            if (server != null) {
                // A single-application server ends the whole process once its socket closes; this
                // host's caller goes on after Stop.
                server.SingleApplication = false;
                server.Stop();
                Log.WriteInfo("Http server stopped");
            }
			else throw new NullReferenceException("Cannot stop xsp since ApplicationServer is null");
        }
        #endregion
    }
    #endregion
}
