using System;
using System.Net;
using HttpService.model;
using MToolKit.Helper;

namespace HttpService
{
    public class MessageNoticeService : IMessageNoticeService
    {
        private static string prefix = "";


        #region 接口定义
        public HttpHelper.ResponseContent<T> GetMessageList<T>(string number, int pageIndex, int pageSize)
        {
            try
            {
                var addCode = new GetMessageModel
                {
                    PageIndex = pageIndex,
                    PageSize = pageSize
                };

                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(addCode);

                string address = prefix + "/message/messageList";
                var getInfo = HttpHelper.Post<T>(address, jsonStr, number);
                return getInfo;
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

        public HttpHelper.ResponseContent<T> RemarkMessageRead<T>(string number, string messageId)
        {
            try
            {
                string param = string.Format("messageID={0}", WebUtility.UrlEncode(messageId));
                string address = prefix + "/message/markMsgRead?" + param;
                var getInfo = HttpHelper.Get<T>(address, "", number);
                return getInfo;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
