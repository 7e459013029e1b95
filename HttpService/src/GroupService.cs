/*
 * Builds HTTP requests for folder operations and an account lookup, and hands them to HttpHelper.
 * The base address comes from Init, which stores it in a static field. That field is shared by
 * every instance and starts empty, so Init should run before the other calls, or every URL is only
 * a bare path. Add and modify serialize a model to JSON and POST it, while delete, list and
 * account lookup put URL-encoded arguments into a GET query string. Any exception is rethrown as a
 * new Exception carrying only the original message.
 */
using HttpService.model;
using MToolKit.Helper;
using System;
using System.Net;

namespace HttpService
{
    public class GroupService:IGroupService
    {
        /// <summary>
        /// Shared by all instances; each Init call replaces it, so the last address set applies to
        /// every later request.
        /// </summary>
        private static string prefix="";

        #region 接口定义

        HttpHelper.ResponseContent<T> IGroupService.AddGroup<T>(string number, string parentId, string name)
        {
            try
            {
                var body =new AddGroupModel
                {
                    MobileNumber = number,
                    ParentGroupId =  parentId,
                    GroupName = name
                };
                string address =prefix+"/folder/addFolder";
               var  json = Newtonsoft.Json.JsonConvert.SerializeObject(body);
                // Unlike ModifyGroup, this passes the caller's number to HttpHelper as a third
                // argument.
                return HttpHelper.Post<T>(address, json, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IGroupService.DeleteGroup<T>(string number, string groupId)
        {
            try
            {
                // Each value is URL-encoded so that characters such as & or = cannot split the
                // query string. For example, number 138 and id a&b give
                // mobileNumber=138&folderID=a%26b.
                string param = string.Format
                    ("mobileNumber={0}&folderID={1}", WebUtility.UrlEncode(number), WebUtility.UrlEncode(groupId));
                string address = prefix+"/folder/deleteFolder?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IGroupService.GetGroupInfo<T>(string number)
        {
            try
            {
                string param = string.Format
                    ("mobileNumber={0}", WebUtility.UrlEncode(number));
                string address = prefix+"/folder/queryFolderList?" + param;
                // Uses the three-argument Get overload, with an empty string in the middle slot
                // and the number last.
                return HttpHelper.Get<T>(address,"", number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        void IGroupService.Init(string address)
        {
            prefix = address;
        }

        HttpHelper.ResponseContent<T> IGroupService.ModifyGroup<T>(string number, string groupId, string newName)
        {
            try
            {
                var body = new ModifyGroupModel
                {
                    MobileNumber = number,
                    GroupId = groupId,
                    GroupNewName = newName
                };
                string address = prefix+"/folder/modifyFolder?";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(body);
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IGroupService.GetAccountInfo<T>(string number)
        {
            try
            {        
                // Here the number goes under the key account, not mobileNumber as in the folder
                // calls.
                string address =prefix+ "/group/getAccountInfo?account="+WebUtility.UrlEncode(number);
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
