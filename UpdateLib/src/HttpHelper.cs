/*
 * Performs the update check request and downloads the update package. Get fetches a response body
 * synchronously with a five-second timeout. DownLoadFile starts an asynchronous download whose
 * callbacks turn progress into a percentage, write the bytes to disk and raise the static
 * ProgressChanged and DownloadComplete events with a null sender. The target path lives in one
 * static field shared by every download.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UpdateLib
{
    public static class HttpHelper
    {

        public static string Get(string url)
        {
            try
            {
                // Blocking on Result wraps failures such as the timeout or an HTTP error status in
                // an AggregateException. The catch turns that into an empty string, which
                // CheckUpdateStatus reads as no update.
                using (HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 5) })
                {
                    return client.GetStringAsync(url).Result;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return string.Empty;
            }
        }

        public static void DownLoadFile(string url, string savePath)
        {
            // A relative savePath is resolved against the application base directory. The
            // completion handler reads this shared field, so start one download at a time or the
            // first package is written to the second path.
            SavePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, savePath);
            WebClient DownClient = new WebClient();
            DownClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownClient_DownloadProgressChanged);
            DownClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownClient_DownloadDataCompleted);
            // Returns at once; progress and completion arrive later through the handlers below.
            DownClient.DownloadDataAsync(new Uri(url));
        }

        public delegate void OnDownloadComplete(object sender, DownloadCompleteEventArgs e);
        public delegate void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e);
        public static event OnProgressChanged ProgressChanged;
        public static event OnDownloadComplete DownloadComplete;
        
        static string SavePath = string.Empty;

        #region 下载回调方法
        private static void DownClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                try
                {
                    // Without a content length (-1) the share is unknown and reported as 0.
                    int currentValue = e.TotalBytesToReceive > 0 ? (int)(e.BytesReceived * 100f / e.TotalBytesToReceive) : 0;
                    // For example, 512 of 2048 bytes gives 25. The cast drops the fraction, so
                    // 2047 of 2048 still reports 99.
                    ProgressChanged(null, new DownloadProgressChangedEventArgs() { CurrentValue = currentValue });
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        private static void DownClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                // Reading Result throws when the download failed or was cancelled, which sends
                // control to the catch below.
                byte[] btArray = e.Result;
                // FileMode.Create replaces any earlier package at the same path.
                using (FileStream fs = new FileStream(SavePath, FileMode.Create))
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    bw.Write(btArray);
                    bw.Flush();
                }

                if (DownloadComplete != null)
                {
                    // Subscribers receive the same resolved path that was just written.
                    DownloadComplete(null, new DownloadCompleteEventArgs() { UpdatePackPath = SavePath });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A failed or cancelled download completes too, without a package path.
                DownloadComplete?.Invoke(null, new DownloadCompleteEventArgs());
            }

        }
        #endregion

    }
}
