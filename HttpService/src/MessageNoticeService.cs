/*
 * Fetches a page of messages and marks a message read, against the server address set by Init.
 * Both requests pass the account number to the helper as its last argument rather than in the body
 * or query. The list request is a JSON POST of the page index and size; the mark request is a GET
 * with the URL-encoded message id.
 */
using System;
using System.Net;
using HttpService.model;
using MToolKit.Helper;

namespace HttpService
{
    public class MessageNoticeService : IMessageNoticeService
    {
        /// <summary>
        /// Static and separate from LoginService's prefix, so this service needs its own Init call
        /// before any request.
        /// </summary>
        private static string prefix = "";


        #region 接口定义
        public HttpHelper.ResponseContent<T> GetMessageList<T>(string number, int pageIndex, int pageSize)
        {
            try
            {
                var body = new GetMessageModel
                {
                    PageIndex = pageIndex,
                    PageSize = pageSize
                };

                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body);

                string address = prefix + "/message/messageList";
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public void Init(string address)
        {
            prefix = address;
        }

        public HttpHelper.ResponseContent<T> MarkMessageRead<T>(string number, string messageId)
        {
            try
            {
                string param = string.Format("messageID={0}", WebUtility.UrlEncode(messageId));
                string address = prefix + "/message/markMsgRead?" + param;
                return HttpHelper.Get<T>(address, "", number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
