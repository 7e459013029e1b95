// Stand-in server core: an HttpListener on 127.0.0.1, routes by path, JSON replies.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace StandInServer
{
    public class ServerOptions
    {
        public string ReleaseFolder { get; set; }
        public string AdFolder { get; set; }
        public string OrganizationFile { get; set; }
        public string ClientVersion { get; set; }
    }

    /// <summary>One request as the handlers see it.</summary>
    public class Request
    {
        public string Method;
        public string Path;
        public NameValueCollection Query;
        public NameValueCollection Headers;
        public byte[] Body;
        public string ContentType;

        public string Text => Encoding.UTF8.GetString(Body);

        /// <summary>The parts of a multipart/form-data body, by name: text or file bytes with the file name.</summary>
        public Dictionary<string, (string FileName, byte[] Data)> Form()
        {
            var parts = new Dictionary<string, (string, byte[])>();
            int at = ContentType == null ? -1 : ContentType.IndexOf("boundary=", StringComparison.Ordinal);
            if (at < 0) return parts;
            string boundary = "--" + ContentType.Substring(at + 9).Trim('"');
            // Latin-1 keeps one char per byte, so offsets in the string are offsets in the body.
            string raw = Encoding.GetEncoding(28591).GetString(Body);
            foreach (var piece in raw.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int split = piece.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                string head = piece.Substring(0, split);
                string name = Attribute(head, "name");
                if (name == null) continue;
                string content = piece.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                parts[name] = (Attribute(head, "filename"), Encoding.GetEncoding(28591).GetBytes(content));
            }
            return parts;
        }

        private static string Attribute(string head, string key)
        {
            int at = head.IndexOf(" " + key + "=\"", StringComparison.Ordinal);
            if (at < 0) return null;
            at += key.Length + 3;
            return head.Substring(at, head.IndexOf('"', at) - at);
        }
    }

    /// <summary>A reply that is not the JSON of an object: raw bytes with a content type.</summary>
    public class RawReply
    {
        public byte[] Data;
        public string ContentType;
        public int Status = 200;
    }

    public partial class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase);
        private readonly object sync = new object();
        private readonly ServerOptions options;

        public string BaseUrl { get; private set; }

        public ServerOptions Options => options;

        public Server(ServerOptions options = null)
        {
            this.options = options ?? new ServerOptions();
            RegisterOcr();
            RegisterAccounts();
            RegisterOrganization();
            RegisterCards();
            RegisterMessages();
            RegisterUpdate();
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free port.</summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = Read(context.Request);
                object reply;
                if (request.Path.StartsWith("/files/", StringComparison.Ordinal))
                    lock (sync) reply = ServeFile(request.Path.Substring(7));
                else if (request.Path.StartsWith("/releases/", StringComparison.Ordinal))
                    reply = ServeRelease(request.Path.Substring(10));
                else if (!routes.TryGetValue(request.Path, out var handler))
                    reply = NotFound();
                else
                    lock (sync) reply = handler(request);
                var raw = reply as RawReply ?? new RawReply
                {
                    Data = Encoding.UTF8.GetBytes(reply as string ?? JsonConvert.SerializeObject(reply)),
                    ContentType = "application/json; charset=utf-8"
                };
                response.StatusCode = raw.Status;
                response.ContentType = raw.ContentType;
                response.ContentLength64 = raw.Data.Length;
                response.OutputStream.Write(raw.Data, 0, raw.Data.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        /// <summary>Keeps an uploaded file; returns the bare name it is served under, at BaseUrl/files/name.</summary>
        private string StoreFile(string fileName, byte[] data)
        {
            string name = Guid.NewGuid().ToString("N") + Path.GetExtension(fileName ?? "");
            files[name] = data;
            return name;
        }

        private string FileUrl(string name) => name == null ? null : BaseUrl + "/files/" + name;

        private static RawReply NotFound() => new RawReply { Status = 404, Data = Encoding.UTF8.GetBytes("not found"), ContentType = "text/plain" };

        private object ServeFile(string name)
        {
            if (!files.TryGetValue(name, out var data))
                return NotFound();
            return new RawReply { Data = data, ContentType = "application/octet-stream" };
        }

        /// <summary>The card server's envelope.</summary>
        private static object Ok(object data = null, string msg = "成功") => new { result = true, code = "0", msg, data };

        private static object Fail(string msg, string code = "1") => new { result = false, code, msg, data = (object)null };

        private static Request Read(HttpListenerRequest request)
        {
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                string path = request.Url.AbsolutePath;
                return new Request
                {
                    Method = request.HttpMethod,
                    Path = path.Length > 1 ? path.TrimEnd('/') : path,
                    Query = HttpUtility.ParseQueryString(request.Url.Query, Encoding.UTF8),
                    Headers = request.Headers,
                    Body = memory.ToArray(),
                    ContentType = request.ContentType
                };
            }
        }
    }
}
