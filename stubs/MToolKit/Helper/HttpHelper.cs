// Stand-in for the maker's MToolKit.Helper.HttpHelper: synchronous JSON requests; a failure returns null (or "" for the raw Get).
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using Newtonsoft.Json.Linq;

namespace MToolKit.Helper
{
    public static class HttpHelper
    {
        /// <summary>The request header that carries the logged-in account (phone or e-mail).</summary>
        public const string AccountHeader = "X-Account";

        public class ResponseContent<T>
        {
            public string Result { get; set; }
            public string Msg { get; set; }
            public string Code { get; set; }
            public T Data { get; set; }
        }

        public static ResponseContent<T> Get<T>(string url, string data = "", string account = "")
        {
            return Parse<T>(Send("GET", AppendQuery(url, data), null, account, null));
        }

        public static string Get(string url, string data, string account, string contentType)
        {
            return Send("GET", AppendQuery(url, data), null, account, contentType) ?? "";
        }

        public static ResponseContent<T> Post<T>(string url, string json, string account = "")
        {
            return Parse<T>(Send("POST", url, Encoding.UTF8.GetBytes(json ?? ""), account, "application/json"));
        }

        public static bool IsInternetConnected()
        {
            try { return NetworkInterface.GetIsNetworkAvailable(); }
            catch { return false; }
        }

        internal static ResponseContent<T> Parse<T>(string body)
        {
            if (string.IsNullOrEmpty(body)) return null;
            try
            {
                var json = JObject.Parse(body);
                var content = json.ToObject<ResponseContent<T>>();
                // A JSON true or false reads as "True" or "False", the form the callers compare with.
                var result = json.GetValue("result", StringComparison.OrdinalIgnoreCase);
                if (result != null && result.Type == JTokenType.Boolean) content.Result = ((bool)result).ToString();
                return content;
            }
            catch (Exception) { return null; }
        }

        internal static string Send(string method, string url, byte[] body, string account, string contentType)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                if (!string.IsNullOrEmpty(account)) request.Headers[AccountHeader] = Uri.EscapeDataString(account);
                if (!string.IsNullOrEmpty(contentType)) request.ContentType = contentType;
                if (body != null)
                {
                    request.ContentLength = body.Length;
                    using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                }
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                try
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                        return reader.ReadToEnd();
                }
                catch (Exception) { return null; }
            }
            catch (Exception) { return null; }
        }

        private static string AppendQuery(string url, string data)
        {
            if (string.IsNullOrEmpty(data)) return url;
            return url + (url.Contains("?") ? "&" : "?") + data;
        }
    }
}
