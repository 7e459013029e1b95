using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Net;
using System.Web;
using MToolKit.Helper;
using Newtonsoft.Json;
using MToolkit.Log;

namespace ImageProcService
{
    /// <summary>
    /// 百度名片识别处理
    /// </summary>
    public class BusinessCardProc : IBusinessCardProc
    {
        public event EventHandler BaiduRecognitionScheduleChanged ;

        void IBusinessCardProc.AddImage(string imagePath)
        {
            waitProcImage.Enqueue(imagePath);
        }

        void IBusinessCardProc.Init(string dllPath)
        {
           
        }

        void IBusinessCardProc.OutImage(string imagePath)
        {
            // Reports "end" for a path without sending any request, so listeners must accept a
            // null ProcResult as well as an empty one.
            BaiduRecognitionScheduleChanged(@"BusinessCardProc", new BusinessCardProcArgs() { Status="end", CurrentImagePath=imagePath,ProcResult=null});
        }

        #region 字段
        //处理锁
        object _lock = new object();

        //百度识别token
        static string token="";

        //令牌过期时间
        static DateTime tokenExpiry;

        //百度API Key
        static string clientId = "YOUR_BAIDU_API_KEY";
               //百度 Secret key
        static string clientSecret = "YOUR_BAIDU_SECRET_KEY";

        //百度服务地址，环境变量 IXLARIX_BAIDU_HOST 可指向本机
        static string host = Environment.GetEnvironmentVariable("IXLARIX_BAIDU_HOST") ?? "https://aip.baidubce.com";

        //等待识别名片队列
        System.Collections.Concurrent.ConcurrentQueue<string> waitProcImage = new System.Collections.Concurrent.ConcurrentQueue<string>();
        #endregion

        #region 初始化
        /// <summary>
        /// 构造
        /// </summary>
        public BusinessCardProc()
        {
            Thread thread = new Thread(() =>
            {
                while(true)
                {
                    Thread.Sleep(100);
                    // token is static, so all instances share it. It is fetched on the first tick
                    // and fetched again on later ticks while it is still empty or has expired.
                    if (token == "" || DateTime.Now >= tokenExpiry)
                    {
                        token = getAccessToken();
                    }
                    // Processes at most one image per 100 ms tick, after the token check; images
                    // wait in the queue while there is no token.
                    if (token != "" && waitProcImage.TryDequeue(out string path))
                    {

                        BaiduRecognitionScheduleChanged(@"BusinessCardProc", new BusinessCardProcArgs() { Status = "start", CurrentImagePath = path  });

                        string result = businessCard(path);
                        // ProcResult is the raw response body text, or an empty string when the
                        // request threw.
                        BaiduRecognitionScheduleChanged(@"BusinessCardProc", new BusinessCardProcArgs() { Status = "end", CurrentImagePath = path, ProcResult = result });



                    }

                }

            });
            // The loop never ends, so the thread runs in the background and ends with the program.
            thread.IsBackground = true;
            thread.Start();
            
            
        } 
        #endregion


        #region 获取百度访问令牌
        /// <summary>
        /// 获取百度访问令牌
        /// </summary>
        private string getAccessToken()
        {

            // Client-credentials grant: the API key and secret key are exchanged for an access
            // token.
            string parameter = string.Format("grant_type=client_credentials&client_id={0}&client_secret={1}", clientId, clientSecret);
            string getTokenURL = host + "/oauth/2.0/token?" + parameter;

            var result = HttpHelper.Get(getTokenURL, "", "", "application/json");

            BaiduAuth authRes = JsonConvert.DeserializeObject<BaiduAuth>(result);
            // DeserializeObject gives null for an empty body. Returning "" makes the worker loop
            // try again on the next tick.
            if (authRes==null)
            {
                return string.Empty;
            }
            else
            {
                // Renewed a minute before the server's expiry.
                tokenExpiry = DateTime.Now.AddSeconds(authRes.expires_in - 60);
                return authRes.access_token ?? string.Empty;
            }
        } 
        #endregion

        #region 百度识别名片

        /// <summary>
        /// 百度识别名片
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        private string businessCard(string imagePath)
        {
            try
            {
                string result;

                // Uses whatever token the worker loop holds when this call starts.
                string url = host + "/rest/2.0/ocr/v1/business_card?access_token=" + token;
                Encoding _encoding = Encoding.Default;

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "post";
                // HttpWebRequest.Timeout is in milliseconds, so this is 4 seconds.
                request.Timeout = 4000;
                request.KeepAlive = true;
                request.ContentType = "application/x-www-form-urlencoded;charset:utf-8";

                string base64img = getFileBase64(imagePath);

                // Base64 contains '+', '/' and '='. They are URL-encoded because a raw '+' in a
                // form body decodes as a space.
                string content = "image=" + HttpUtility.UrlEncode(base64img);


                // After URL encoding the body is plain ASCII, so Encoding.Default gives the same
                // bytes as UTF-8. ContentLength is the byte count, for example 8 for "image=ab".
                byte[] buf = _encoding.GetBytes(content);
                request.ContentLength = buf.Length;
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(buf, 0, buf.Length);

                // Closing the response frees its connection, on errors too; the framework keeps only
                // two per host.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    result = streamReader.ReadToEnd();
                return result;
            }
            catch (Exception e)
            {
                // Timeouts, HTTP error statuses and file errors are all logged here and reported
                // as an empty result.
                LogHelper.LogError(@"baidubce ocr:" + e.Message);
                return "";
            }
        }
        #endregion

        #region 把图片文件转为base64

        /// <summary>
        /// 把图片文件转为base64
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <returns>base64</returns>
        private string getFileBase64(string fileName)
        {
            // Per-instance lock, so reads are serialized only within this object.
            lock (_lock)
            {
                FileStream filestream = new FileStream(fileName, FileMode.Open);
                // The whole file is loaded into memory before Base64 encoding. The encoded text is
                // about 4/3 the size, for example 300 KB becomes 400 KB.
                byte[] arr = new byte[filestream.Length];
                filestream.Read(arr, 0, (int)filestream.Length);
                string base64 = Convert.ToBase64String(arr);
                filestream.Close();
                return base64;
            }
        } 
        #endregion
    }
}
