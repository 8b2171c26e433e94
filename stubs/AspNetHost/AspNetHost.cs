// Stand-in for the ASP.NET host (IIS, or xsp4, which crashes at start on Debian 12): serves one
// site folder on 127.0.0.1 with Mono's System.Web behind an HttpListener, and does nothing more.
// AspNetHost.exe <port> <site folder>
namespace Bravevia.Stubs.AspNetHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Web.Hosting;

    public static class Program
    {
        public static void Main(string[] args)
        {
            string site = Path.GetFullPath(args[1]);
            // ASP.NET loads the host class into the site's domain from the site's bin folder.
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            System.IO.File.Copy(typeof(Program).Assembly.Location, Path.Combine(bin, "AspNetHost.exe"), true);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("ASP.NET host stand-in on http://127.0.0.1:" + args[0] + "/ serving " + site);
            while (true)
            {
                // Requests are served one at a time on this loop, so a slow page holds up every
                // other client, unlike IIS, which handles requests concurrently.
                HttpListenerContext context = listener.GetContext();
                try
                {
                    HttpListenerRequest request = context.Request;
                    byte[] body = new byte[0];
                    if (request.HasEntityBody)
                    {
                        MemoryStream buffer = new MemoryStream();
                        request.InputStream.CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    foreach (string name in request.Headers.AllKeys)
                    {
                        headers[name] = request.Headers[name];
                    }
                    Response response = host.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'), headers, body);
                    context.Response.StatusCode = response.Status;
                    foreach (KeyValuePair<string, string> header in response.Headers)
                    {
                        if (header.Key == "Content-Type") context.Response.ContentType = header.Value;
                        else if (header.Key != "Content-Length" && header.Key != "Transfer-Encoding") context.Response.Headers[header.Key] = header.Value;
                    }
                    context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }
    }

    [Serializable]
    public class Response
    {
        public int Status = 200;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body;
    }

    /// <summary>
    /// Lives in the site's application domain and runs each request through ASP.NET.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public Response Process(string verb, string path, string query, Dictionary<string, string> headers, byte[] body)
        {
            Request request = new Request(verb, path, query, headers, body);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            request.Response.Body = request.Output.ToArray();
            return request.Response;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    internal class Request : SimpleWorkerRequest
    {
        private readonly string verb;
        private readonly string path;
        private readonly Dictionary<string, string> headers;
        private readonly byte[] body;
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);
        public readonly MemoryStream Output = new MemoryStream();
        public readonly Response Response = new Response();

        public Request(string verb, string path, string query, Dictionary<string, string> headers, byte[] body)
            : base(path.TrimStart('/'), query, TextWriter.Null)
        {
            this.verb = verb;
            this.path = path;
            this.headers = headers;
            this.body = body;
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        /// <summary>
        /// The raw URL here is the path without its query string, unlike IIS, where it includes the
        /// query.
        /// </summary>
        public override string GetRawUrl() { return path; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            string value;
            return headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
        }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : null;
        }

        public override void SendStatus(int statusCode, string statusDescription) { Response.Status = statusCode; }
        /// <summary>
        /// Response headers are keyed by name, so a header sent twice, such as two Set-Cookie
        /// headers, keeps only its last value, where IIS sends each one.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { Response.Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { Response.Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void EndOfRequest() { Done.Set(); }
    }
}
