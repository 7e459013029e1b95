using HttpService.model;
using MToolKit.Helper;

namespace HttpService
{
    /// <summary>
    /// Folder operations. Init must be called with the server address first.
    /// </summary>
    public interface IGroupService
    {
        void Init(string address);

        /// <summary>
        /// 获取群组 信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">人员账号</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetGroupInfo<T>(string number);

        /// <summary>
        /// 添加群组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="parentId">新群组的父群组</param>
        /// <param name="name">新群组名</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> AddGroup<T>(string number, string parentId, string name);

        /// <summary>
        /// 修改群组名
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="groupId">群组id</param>
        /// <param name="newName">群组新名字</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> ModifyGroup<T>(string number, string groupId, string newName);

        /// <summary>
        /// 删除群组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="groupId">群组Id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> DeleteGroup<T>(string number, string groupId);

        /// <summary>
        /// 查账户详情
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账户</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetAccountInfo<T>(string number);
    }
}
