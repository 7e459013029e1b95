/*
 * Queries an organization's structure and searches its staff by building URL-encoded GET requests
 * and sending them through HttpHelper. The base address is held in a static field that Init sets.
 * That field starts empty and is shared by every instance, so Init should run before either query.
 * Failures are rethrown as a new Exception holding only the original message.
 */
using System;
using System.Net;
using MToolKit.Helper;

namespace HttpService
{
    public class OrganizationService : IOrganizationService
    {
        #region 接口定义


        HttpHelper.ResponseContent<T> IOrganizationService.GetOrganization<T>(string mobileNumber, string type, string companyCode)
        {
            try
            {
                string param = string.Format
                    ("mobileNumber={0}&type={1}&companyCode={2}", WebUtility.UrlEncode(mobileNumber), WebUtility.UrlEncode(type), WebUtility.UrlEncode(companyCode));
                string address = prefix + "/user/queryOrganizationList?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }



        /// <summary>
        /// This is separate from GroupService's prefix, so each service needs its own Init call.
        /// </summary>
        private static string prefix = "";

        void IOrganizationService.Init(string address)
        {
            prefix = address;
        }

        HttpHelper.ResponseContent<T> IOrganizationService.SearchMemberInfoInOrganization<T>(string companyCode, string account, string memberName)
        {
            try
            {
                //这里传的account应该是登录用户的account，并非查询的用户account
                string param = string.Format
                    ("mobileNumber={0}&companyCode={2}&userName={1}", WebUtility.UrlEncode(account),WebUtility.UrlEncode(memberName),WebUtility.UrlEncode(companyCode));
                // In the query above, {0} sends account as mobileNumber, {1} sends memberName as
                // userName, and {2} sends companyCode. The order of the arguments therefore
                // differs from their order in the query.
                string address = prefix + "/user/queryAllStaff?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
