namespace Ralnero.Web.Host
{
    /// <summary>
    /// A web server that serves an ASP.NET site: Xsp on Linux, Asp on Windows.
    /// </summary>
    public interface IWebHost
    {
        void Initialize(object app, int port, string vpath, string ppath);

        void Start();

        void Stop();
    }
}
