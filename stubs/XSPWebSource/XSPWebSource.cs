// Stand-in for XSPWebSource of Debian's xsp4.exe, which does not load on Debian's Mono 6.8. It holds
// only what Mono.WebServer2's ApplicationServer calls: it binds the listening socket, and its worker
// reads one HTTP/1.x request off an accepted socket, runs it through HttpRuntime.ProcessRequest in
// the application's domain and writes the answer back, closing the connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Mono.WebServer
{
    public class XSPWebSource : WebSource
    {
        IPEndPoint endPoint;

        public XSPWebSource(IPAddress address, int port, bool singleApplication)
        {
            endPoint = new IPEndPoint(address, port);
        }

        public override Socket CreateSocket()
        {
            Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(endPoint);
            return socket;
        }

        public override Worker CreateWorker(Socket client, ApplicationServer server)
        {
            return new XSPWorker(client, server, this);
        }

        /// <summary>
        /// The real XSPWebSource gives XSPApplicationHost here and an XSPRequestBroker below; this
        /// stub gives BaseApplicationHost and BaseRequestBroker instead.
        /// </summary>
        public override Type GetApplicationHostType() { return typeof(BaseApplicationHost); }

        public override IRequestBroker CreateRequestBroker() { return new BaseRequestBroker(); }
    }

    class XSPWorker : Worker
    {
        Socket client;
        ApplicationServer server;
        WebSource source;
        NetworkStream stream;

        public XSPWorker(Socket client, ApplicationServer server, WebSource source)
        {
            this.client = client;
            this.server = server;
            this.source = source;
            stream = new NetworkStream(client, true);
        }

        public override void Run(object state)
        {
            try
            {
                XSPRequest request = XSPRequest.Read(this, (IPEndPoint)client.LocalEndPoint, (IPEndPoint)client.RemoteEndPoint);
                string host;
                request.Headers.TryGetValue("Host", out host);
                VPathToHost app = server.GetApplicationForPath((host ?? "").Split(':')[0], request.LocalPort, request.Path, true);
                if (app.AppHost == null) app.CreateHost(server, source);
                XSPApplicationRunner runner = (XSPApplicationRunner)app.AppHost.Domain.CreateInstanceAndUnwrap(
                    typeof(XSPApplicationRunner).Assembly.FullName, typeof(XSPApplicationRunner).FullName);
                byte[] answer = runner.Process(request);
                Write(answer, 0, answer.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally { Close(); }
        }

        public override int Read(byte[] buffer, int position, int size) { return stream.Read(buffer, position, size); }

        public override void Write(byte[] buffer, int position, int size) { stream.Write(buffer, position, size); }

        public override void Flush() { stream.Flush(); }

        public override bool IsConnected() { return client.Connected; }

        public override void Close() { stream.Close(); }
    }

    /// <summary>
    /// One request as read off the socket, handed to the application's domain.
    /// </summary>
    [Serializable]
    public class XSPRequest
    {
        public string Verb, RawUrl, Path, Query, Version, LocalAddress, RemoteAddress;
        public int LocalPort, RemotePort;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body;

        public static XSPRequest Read(Worker worker, IPEndPoint local, IPEndPoint remote)
        {
            StringBuilder head = new StringBuilder();
            byte[] one = new byte[1];
            while (!head.ToString().EndsWith("\r\n\r\n") && worker.Read(one, 0, 1) == 1)
                head.Append((char)one[0]);
            string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] first = lines[0].Split(' ');
            XSPRequest request = new XSPRequest();
            request.Verb = first[0];
            request.RawUrl = first[1];
            request.Version = first[2];
            int question = request.RawUrl.IndexOf('?');
            request.Path = question < 0 ? request.RawUrl : request.RawUrl.Substring(0, question);
            request.Query = question < 0 ? "" : request.RawUrl.Substring(question + 1);
            request.LocalAddress = local.Address.ToString();
            request.LocalPort = local.Port;
            request.RemoteAddress = remote.Address.ToString();
            request.RemotePort = remote.Port;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            string length;
            request.Body = new byte[request.Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
            for (int read = 0, n = 1; read < request.Body.Length && n > 0; read += n)
                n = worker.Read(request.Body, read, request.Body.Length - read);
            return request;
        }
    }

    /// <summary>
    /// Made in the application's domain; runs a request there and returns the whole answer.
    /// </summary>
    public class XSPApplicationRunner : MarshalByRefObject
    {
        public byte[] Process(XSPRequest request)
        {
            XSPWorkerRequest wr = new XSPWorkerRequest(request);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            return wr.Answer();
        }
    }

    class XSPWorkerRequest : SimpleWorkerRequest
    {
        XSPRequest request;
        MemoryStream body;
        string status = "200 OK";
        StringBuilder headers = new StringBuilder();
        MemoryStream output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public XSPWorkerRequest(XSPRequest request)
            : base(request.Path.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length + 1), request.Query, null)
        {
            this.request = request;
            body = new MemoryStream(request.Body);
        }

        public byte[] Answer()
        {
            byte[] head = Encoding.UTF8.GetBytes(string.Format("HTTP/1.1 {0}\r\n{1}Content-Length: {2}\r\nConnection: close\r\n\r\n",
                status, headers, output.Length));
            MemoryStream answer = new MemoryStream();
            answer.Write(head, 0, head.Length);
            output.WriteTo(answer);
            return answer.ToArray();
        }

        public override string GetHttpVerbName() { return request.Verb; }

        public override string GetHttpVersion() { return request.Version; }

        public override string GetRawUrl() { return request.RawUrl; }

        public override string GetLocalAddress() { return request.LocalAddress; }

        public override int GetLocalPort() { return request.LocalPort; }

        public override string GetRemoteAddress() { return request.RemoteAddress; }

        public override int GetRemotePort() { return request.RemotePort; }

        public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return request.Headers.TryGetValue(name, out value) ? value : null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> unknown = new List<string[]>();
            foreach (KeyValuePair<string, string> header in request.Headers)
                if (GetKnownRequestHeaderIndex(header.Key) < 0) unknown.Add(new[] { header.Key, header.Value });
            return unknown.ToArray();
        }

        public override int ReadEntityBody(byte[] buffer, int size) { return body.Read(buffer, 0, size); }

        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return body.Read(buffer, offset, size); }

        public override void SendStatus(int statusCode, string statusDescription) { status = statusCode + " " + statusDescription; }

        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // The length and the connection's headers are written by Answer.
            if (name != "Content-Length" && name != "Connection" && name != "Transfer-Encoding")
                headers.Append(name).Append(": ").Append(value).Append("\r\n");
        }

        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            byte[] data = File.ReadAllBytes(filename);
            output.Write(data, (int)offset, (int)length);
        }

        /// <summary>
        /// In this stub, flushing does nothing: the whole answer is built in memory and written
        /// only after EndOfRequest, unlike Mono's XSP, whose worker request sends buffered output
        /// to the client when flushed.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest() { Done.Set(); }
    }
}
