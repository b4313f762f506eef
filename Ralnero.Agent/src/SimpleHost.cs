using System;
using Ralnero.Web.Host.Linux;
using Ralnero.Web.Host.NT;

namespace Ralnero.Web.Host
{
    /// <summary>
    /// The platform's web host, picked as App.CreateLogger picks its formats: Xsp on Unix, Asp on
    /// Windows.
    /// </summary>
    public class SimpleHost
    {
        IWebHost host;

        public static SimpleHost Create(int port, string vpath, string ppath)
        {
            SimpleHost result = new SimpleHost();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                result.host = AspHost.Create(port, vpath, ppath);
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                result.host = XspHost.Create(port, vpath, ppath);
            }
            return result;
        }

        public void Start() { host.Start(); }

        public void Stop() { host.Stop(); }
    }
}
