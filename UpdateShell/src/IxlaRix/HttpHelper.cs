/*
 * Talks to update servers over HTTP with HttpWebRequest. GetNewSoftWareVersion asks the check
 * endpoint whether a newer build exists and cuts a download link out of the raw response text.
 * Download saves a file from such a link into a fresh temporary folder. QueryNewVer fetches a JSON
 * version record from a fixed address. The methods share only the URL field and TempDir, and each
 * catches every exception, logs it through the shared log helper and returns an empty string or
 * null instead of throwing, so callers must check the result.
 */
namespace IxlaRix
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using UpdateShell;
    using Newtonsoft.Json;

    public class HttpHelper
    {
        //正式服
        private static readonly string URL = Environment.GetEnvironmentVariable("IXLARIX_UPDATE_URL") ?? "http://updates.example";
        //测试服
        private const string TestURL = "http://test.updates.example";

        /// <summary>
        /// Download folder under the user's temp path, which already ends in a separator. Download
        /// deletes and recreates it on each call, so files from earlier downloads do not survive.
        /// </summary>
        public static readonly string TempDir = Path.GetTempPath() + "IxlaRixUpDate";

        /// <summary>
        /// 获取新软件版本文件链接
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string GetNewSoftWareVersion(string Version, int scope)
        {
            try
            {
                MToolkit.Log.LogHelper.LogInfo("GetNewSoftWareVersion Start");

                string path = $"{URL}/restapi/checkNew?app=IxlaRix&ver={Version}&scope={scope}";
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(path);
                req.Method = "Get";
                req.Timeout = 5000;

                string result;
                using (HttpWebResponse httpWebResp = (HttpWebResponse)req.GetResponse())
                using (Stream stream = httpWebResp.GetResponseStream())
                using (StreamReader read = new StreamReader(stream, Encoding.UTF8))
                    result = read.ReadToEnd();
                req.Abort();

                if (string.IsNullOrEmpty(result))
                    return string.Empty;


                // 检查给出的版本是否不等于当前版本
                int startIndex = result.LastIndexOf("versionName");
                // "versionName" is 11 characters, so +14 also skips the three characters after the
                // key, and end drops the last two characters. For example, if the text ends in
                // versionName":"2.1_b"} the substring is 2.1_b and the part before '_' is 2.1.
                int start = startIndex + 14;
                int end = result.Length - 2;
                string ver = result.Substring(start, end - start).Split('_')[0];
                if (ver == Version)
                {
                    return string.Empty;
                }

                // 截取字符串
                int left = result.IndexOf('[') + 1;
                int right = result.IndexOf(']');
                // Takes the text between the first '[' and the first ']' and returns its last
                // comma-separated item; that item may keep its JSON quotes, which Download strips
                // from its argument.
                return result.Substring(left, right - left).Split(',').Last();
            }
            catch (Exception ex)
            {
                MToolkit.Log.LogHelper.LogError("GetNewSoftWareVersion Error:" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 下载新软件版本
        /// </summary>
        /// <param name="url"></param>
        public static string Download(string url)
        {
            try
            {
                MToolkit.Log.LogHelper.LogInfo("Download New Version Start");

                url = url.Replace("\"", "");
                // The local file name is the text after the link's last '/'.
                string path = TempDir + "\\" + url.Split('/').Last();

                if (Directory.Exists(TempDir))
                {
                    Directory.Delete(TempDir,true);
                }
                Directory.CreateDirectory(TempDir);

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                using (FileStream fileStream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (Stream stream = httpWebResponse.GetResponseStream())
                {
                    // Copies in 1 KB chunks until Read returns 0 at end of stream; the method
                    // returns the local file path, or null after any failure.
                    byte[] buffer = new byte[1024];
                    int size = stream.Read(buffer, 0, buffer.Length);
                    while (size > 0)
                    {
                        fileStream.Write(buffer, 0, size);
                        size = stream.Read(buffer, 0, buffer.Length);
                    }
                }
                httpWebRequest.Abort();

                return path;
            }
            catch (Exception ex)
            {
                MToolkit.Log.LogHelper.LogError("Download Error:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 查询最新的版本
        /// </summary>
        /// <returns></returns>
        public static NewVersionModel QueryNewVer()
        {
            string fullUrl = "https://client.example/client/queryNewVersion?";
            try
            {
                if (!fullUrl.StartsWith("http://") && !fullUrl.StartsWith("https://"))
                {
                    fullUrl = "http://" + fullUrl;
                }
                
                HttpWebRequest hwr = (HttpWebRequest)HttpWebRequest.Create(fullUrl);
                hwr.Timeout = 10000;
                hwr.Method = "Get";
                hwr.ContentType = "application/json";
                hwr.Accept = "application/json";
                // no-cache asks caches along the way not to answer with a stored reply, so the
                // service itself supplies the record.
                hwr.Headers.Add("Cache-Control", "no-cache");
                using (HttpWebResponse resp = (HttpWebResponse)hwr.GetResponse())
                using (Stream stream = resp.GetResponseStream())
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    string resultJson = sr.ReadToEnd();

                    return JsonConvert.DeserializeObject<NewVersionModel>(resultJson);
                }
            }
            catch (Exception ex)
            {
                MToolkit.Log.LogHelper.LogError(ex);
                return null;
            }
        }

    }
}
