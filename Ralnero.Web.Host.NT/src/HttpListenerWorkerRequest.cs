/*
 * Adapts one HttpListener request to ASP.NET's worker-request contract. ASP.NET pulls the verb,
 * URL, addresses, headers and body from the listener's request, and pushes the status, headers and
 * body into the listener's response. Output goes to the response stream as ASP.NET sends it, and
 * EndOfRequest closes the response. The constructor reads HttpRuntime.AppDomainAppVirtualPath,
 * which ASP.NET sets only in an application's domain, so the object has to be built there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Ralnero.Web.Host.NT
{
    /// <summary>
    /// Hands one request of the HttpListener to ASP.NET, and ASP.NET's answer back to its response.
    /// </summary>
    public class HttpListenerWorkerRequest : SimpleWorkerRequest
    {
        HttpListenerContext ctx;

        /// <summary>
        /// The page path is the local path with the application's virtual path and its slash cut
        /// off. For "/app/" and "/app/page.aspx", TrimEnd gives "/app", which is 4 long, and
        /// skipping 5 gives "page.aspx". For the root "/", it skips 1. The query loses its "?", so
        /// "?q=a" becomes "q=a". A path that is shorter than that prefix makes Substring throw.
        /// </summary>
        public HttpListenerWorkerRequest(HttpListenerContext ctx)
            : base(ctx.Request.Url.LocalPath.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length + 1),
                   ctx.Request.Url.Query.TrimStart('?'), null)
        {
            this.ctx = ctx;
        }

        public override string GetHttpVerbName() { return ctx.Request.HttpMethod; }

        /// <summary>
        /// ProtocolVersion is a Version, so 1.1 gives "HTTP/1.1".
        /// </summary>
        public override string GetHttpVersion() { return "HTTP/" + ctx.Request.ProtocolVersion; }

        public override string GetRawUrl() { return ctx.Request.RawUrl; }

        public override string GetLocalAddress() { return ctx.Request.LocalEndPoint.Address.ToString(); }

        public override int GetLocalPort() { return ctx.Request.LocalEndPoint.Port; }

        public override string GetRemoteAddress() { return ctx.Request.RemoteEndPoint.Address.ToString(); }

        public override int GetRemotePort() { return ctx.Request.RemoteEndPoint.Port; }

        public override string GetKnownRequestHeader(int index)
        {
            // Known headers are looked up by name in the listener's collection, which gives null
            // for a header that was not sent.
            return ctx.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name) { return ctx.Request.Headers[name]; }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> headers = new List<string[]>();
            foreach (string name in ctx.Request.Headers.AllKeys)
            {
                // Headers that ASP.NET can reach through GetKnownRequestHeader are left out, so no
                // header is reported twice.
                if (GetKnownRequestHeaderIndex(name) < 0)
                    headers.Add(new string[] { name, ctx.Request.Headers[name] });
            }
            return headers.ToArray();
        }

        /// <summary>
        /// This overload reads into the buffer starting at offset 0.
        /// </summary>
        public override int ReadEntityBody(byte[] buffer, int size) { return ReadEntityBody(buffer, 0, size); }

        public override int ReadEntityBody(byte[] buffer, int offset, int size)
        {
            // Like any Stream.Read, this can return fewer than size bytes, and it returns 0 once
            // the body is used up.
            return ctx.Request.InputStream.Read(buffer, offset, size);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            ctx.Response.StatusCode = statusCode;
            ctx.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // Known headers are routed by name, so the same Content-Length and connection
            // filtering applies to them too.
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        /// <summary>
        /// Content-Length becomes ContentLength64, so "512" gives 512, and a value that is not a
        /// number makes long.Parse throw. Names are compared without regard to case.
        /// </summary>
        public override void SendUnknownResponseHeader(string name, string value)
        {
            // The listener writes the length and the connection's headers itself.
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
                ctx.Response.ContentLength64 = long.Parse(value);
            else if (!string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(name, "Connection", StringComparison.OrdinalIgnoreCase))
                ctx.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            ctx.Response.OutputStream.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            // The whole range is held in memory at once. Only as many bytes as the single Read
            // returns are sent.
            using (FileStream file = File.OpenRead(filename))
            {
                byte[] data = new byte[length];
                file.Seek(offset, SeekOrigin.Begin);
                SendResponseFromMemory(data, file.Read(data, 0, data.Length));
            }
        }

        /// <summary>
        /// finalFlush is not looked at; every flush pushes the output stream.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { ctx.Response.OutputStream.Flush(); }

        /// <summary>
        /// Closing the response finishes it on the wire and ends the listener's context.
        /// </summary>
        public override void EndOfRequest() { ctx.Response.Close(); }
    }
}
