using MToolKit.Helper;

namespace HttpService
{
    /// <summary>
    /// Organization lookups. Init must receive the server address first.
    /// </summary>
    public interface IOrganizationService
    {
        void Init(string address);

        /// <summary>
        /// 获取组织架构
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="type">账号类型</param>
        /// <param name="companyCode">公司代码</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetOrganization<T>(string mobileNumber, string type, string companyCode);

        /// <summary>
        /// 搜索组织内成员名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="phoneNumber">手机账号</param>
        /// <param name="account">账号</param>
        /// <param name="memberName">成员名称</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> SearchMemberInfoInOrganization<T>(string phoneNumber, string account, string memberName);
    }
}
