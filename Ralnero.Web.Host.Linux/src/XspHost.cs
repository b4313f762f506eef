/*
 * Creates an Xsp inside the application domain that a temporary Mono server sets up, then has that
 * Xsp build the listening server for the port within that domain.
 */
namespace Ralnero.Web.Host.Linux
{
    using System.Net;
    using Mono.WebServer;
    using Ralnero.Core;

    #region XspHost
    public class XspHost {
        /// <summary>
        /// Create Xsp.
        /// </summary>
        /// <param name="port">The port</param>
        /// <param name="vpath">The virtual path</param>
        /// <param name="ppath">The physical path</param>
        /// <returns>The Xsp</returns>
        public static Xsp Create(int port, string vpath, string ppath) {
			using(XSPWebSource wso = new XSPWebSource(IPAddress.Any, port, false)) {
	            ApplicationServer server = new ApplicationServer(wso);
	            server.Verbose = false;
	            server.SingleApplication = false;
	            server.AddApplicationsFromCommandLine("/:.");

	            VPathToHost host = server.GetSingleApp();
	            host.CreateHost(server, wso);

	            // Xsp derives from MarshalByRefObject, so this returns a proxy to an instance
	            // living in the application's domain, and its constructor runs there.
	            Xsp xsp = (Xsp)host.AppHost.Domain.CreateInstanceAndUnwrap(
	                    typeof(Xsp).Assembly.FullName, typeof(Xsp).FullName);
	            wso.Dispose();
	            // The call crosses into that domain, where Initialize builds its own web source on
	            // the port and attaches the app host created above.
	            xsp.Initialize(host.AppHost, port, vpath, ppath);
            
                    return xsp;
            }
        }
    }
    #endregion
}
