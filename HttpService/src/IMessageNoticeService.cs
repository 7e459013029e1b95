using MToolKit.Helper;

namespace HttpService
{
    /// <summary>
    /// Message notices. Init must receive the server address first.
    /// </summary>
    public interface IMessageNoticeService
    {
        void Init(string address);

        /// <summary>
        /// 从服务器端获取消息列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="pageIndex">页index</param>
        /// <param name="pageSize">页尺寸</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetMessageList<T>(string number, int pageIndex, int pageSize);

        /// <summary>
        /// 消息已读
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="messageId">消息id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> MarkMessageRead<T>(string number, string messageId);
    }
}
