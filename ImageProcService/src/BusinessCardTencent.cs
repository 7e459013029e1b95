/*
 * Queues image paths and recognizes them as business cards through the Tencent Cloud OCR SDK on a
 * background worker thread. AddImage enqueues a path. The thread started in the constructor takes
 * at most one path per 100 ms tick and raises TencentRecognitionScheduleChanged with "start". It
 * reads the file as base64 under a lock, sends a synchronous BusinessCardOCR request, and raises
 * the event again with "end" and the response serialized to JSON. A failed request is logged and
 * reported as an empty result, so "end" is still raised.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using TencentCloud.Common;
using TencentCloud.Common.Profile;
using TencentCloud.Ocr.V20181119;
using TencentCloud.Ocr.V20181119.Models;
using System.IO;
using MToolkit.Log;
using MToolKit.Helper;
using System.Web;

namespace ImageProcService
{
    /// <summary>
    /// 腾讯名片识别
    /// </summary>
    public class BusinessCardTencent : IBusinessCardTencent
    {
        #region 字段
        //账户ID
        string SecretID = "YOUR_TENCENT_SECRET_ID";
        //账户KEY
        string SecretKey = "YOUR_TENCENT_SECRET_KEY";
        //名片队列
        System.Collections.Concurrent.ConcurrentQueue<string> waitProcImage = new System.Collections.Concurrent.ConcurrentQueue<string>();
        /// <summary>
        /// Held while getFileBase64 opens, reads and closes an image file.
        /// </summary>
        object _lock = new object();
        #endregion

        #region 事件

        /// <summary>
        /// Raised with the string "BusinessCardProc" as sender and a BusinessCardProcArgs: once
        /// with Status "start" before the request, once with "end" after it.
        /// </summary>
        public event EventHandler TencentRecognitionScheduleChanged;

        void IBusinessCardTencent.AddImage(string imagePath)
        {
            // Only enqueues. The concurrent queue lets callers on any thread add while the worker
            // dequeues, and a path enqueued twice is recognized twice.
            waitProcImage.Enqueue(imagePath);
        } 
        #endregion

        #region 初始化
        /// <summary>
        /// The constructor starts a worker thread that loops forever, polling the queue every 100
        /// ms, so each instance owns one long-lived background thread, which ends with the program.
        /// </summary>
        public BusinessCardTencent()
        {
         
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    // The sleep comes before each check, so a new path waits up to about 100 ms.
                    // The queue drains at best ten images per second, plus request time.
                    Thread.Sleep(100);
                    if (waitProcImage.TryDequeue(out string path))
                    {

                        TencentRecognitionScheduleChanged(@"BusinessCardProc", new BusinessCardProcArgs() { Status = "start", CurrentImagePath = path });

                        // Blocks the worker until the OCR call returns or fails, and later paths
                        // wait in the queue meanwhile.
                        string result = businessCard(path);
                        // result holds the response JSON, or is empty when businessCard caught an
                        // exception.
                        TencentRecognitionScheduleChanged(@"BusinessCardProc", new BusinessCardProcArgs() { Status = "end", CurrentImagePath = path, ProcResult = result });
                    }
                }
            });

            thread.IsBackground = true;
            thread.Start();   
        } 
        #endregion

        #region 腾讯识别名片

        /// <summary>
        /// 腾讯识别名片
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        private string businessCard(string imagePath)
        {
            try
            {
                // A new credential, profile and client are built for every image, so changed keys
                // or settings take effect on the next request.
                Credential cred = new Credential
                {
                    //配置腾讯API账户id和KEY
                    SecretId = SecretID,
                    SecretKey = SecretKey
                };
                ClientProfile clientProfile = new ClientProfile();
                // Selects the TC3-HMAC-SHA256 request signing method.
                clientProfile.SignMethod = ClientProfile.SIGN_TC3SHA256;
                HttpProfile httpProfile = new HttpProfile();
                httpProfile.Endpoint = "ocr.tencentcloudapi.com";
                httpProfile.Timeout = 10;
                httpProfile.ReqMethod = "POST";
                clientProfile.HttpProfile = httpProfile;

                //配置腾讯地域
                OcrClient client = new OcrClient(cred, "ap-guangzhou", clientProfile);
                BusinessCardOCRRequest req = new BusinessCardOCRRequest();

                // A missing or unreadable file throws here and is handled by the catch below, like
                // a failed request.
                req.ImageBase64 = getFileBase64(imagePath);

                //收到响应
                BusinessCardOCRResponse resp = client.BusinessCardOCRSync(req);
                //序列化为json
                return AbstractModel.ToJsonString(resp);

            }
            catch (Exception e)
            {
                LogHelper.LogError(@"Tencent ocr:" + e.Message);
                return string.Empty;
            }
        }

        #endregion

        #region 获取文件Base64
        /// <summary>
        /// 把图片文件转为base64
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <returns>base64</returns>
        private string getFileBase64(string fileName)
        {
            lock (_lock)
            {
                FileStream filestream = new FileStream(fileName, FileMode.Open);
                byte[] arr = new byte[filestream.Length];
                filestream.Read(arr, 0, (int)filestream.Length);
                // Every 3 bytes become 4 base64 characters, so a 30,000-byte image yields a
                // 40,000-character string.
                string base64 = Convert.ToBase64String(arr);
                filestream.Close();
                return base64;
            }
        } 
        #endregion
    }
}
