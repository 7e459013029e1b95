/*
 * Builds the card-related HTTP requests for the service and sends them. Method arguments become
 * either a URL query string or a JSON body, which go to HttpHelper.Get, HttpHelper.Post or
 * UploadFiles.HttpUpLoadFile. Every endpoint path is appended to one static prefix that Init sets
 * and all instances share, so Init has to run before the other calls produce absolute addresses.
 * JSON bodies are serialized with nulls ignored, which is how optional fields such as a zero group
 * id are left out. Each request method wraps any failure in a new plain Exception that carries
 * only the original message.
 */
using MToolKit.Helper;

using System;
using System.Net;
using System.Net.NetworkInformation;
using HttpService.model;


namespace HttpService
{
    /// <summary>
    /// Most members are explicit interface implementations, so they can be called only through an
    /// IBusinessCardService reference. AddCardFile, ModifyCardFile, AddCardAttachment and
    /// DeleteCardAttachment are public and can also be called on the class itself.
    /// </summary>
    public class BusinessCardService : IBusinessCardService
    {
       /// <summary>
       /// Static, so one value serves every instance, and a later Init call on any instance
       /// redirects all of them. While it is still empty, addresses are bare paths such as
       /// /card/shareCard.
       /// </summary>
       private  static string prefix="";


        #region 接口定义
        HttpHelper.ResponseContent<T> IBusinessCardService.AddBusinessCardToServer<T>(string number, AddBusinessCardInfoModel businessCardInfo)
        {
            try
            {
                // Only these four fields are copied into a fresh model, so any other property of
                // the caller's object is not sent. Null ones among the four are then omitted from
                // the JSON.
                var body = new AddBusinessCardInfoModel
                {
                    mobileNumber = businessCardInfo.mobileNumber,
                    folderID = businessCardInfo.folderID,
                    remark = businessCardInfo.remark,
                    attributeList = businessCardInfo.attributeList
                };

                // NullValueHandling.Ignore leaves null properties out instead of writing them as
                // null. A missing remark, for example, is absent from the body rather than sent as
                // null.
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });

                string address =prefix+ "/card/clientAddCardInfo";
                // The account number goes to HttpHelper.Post as the third argument rather than
                // into the body.
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception holding only the message, so callers cannot catch
                // by the original type and the inner exception is not kept. Every request method
                // below does the same.
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.CancelShareCard<T>(string number, string cardShareId)
        {
            try
            {
                // Here the account goes into the query string as mobileNumber instead of being
                // passed to HttpHelper. UrlEncode keeps characters such as & or + inside an id
                // from splitting or altering the parameters.
                string param = string.Format
                    ("mobileNumber={0}&cardShareID={1}", WebUtility.UrlEncode(number), WebUtility.UrlEncode(cardShareId));
                string address = prefix+"/card/cancelShare?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.CompareCardVersion<T>(string number, string cardId, string version)
        {
            try
            {
                // Three encoded values. For example, number u1, card c1 and version 2 give
                // mobileNumber=u1&cardID=c1&cardVersion=2.
                string param = string.Format
                    ("mobileNumber={0}&cardID={1}&cardVersion={2}", WebUtility.UrlEncode(number), WebUtility.UrlEncode(cardId), WebUtility.UrlEncode(version));
                string address = prefix + "/card/comparedCardVersion?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.DeleteCard<T>(string number, CardListType type, string cardId)
        {
            try
            {
                // The enum is sent as its integer, so RecycleCardList with card id c9 gives
                // listType=3&listId=c9. Reordering CardListType changes what the server receives.
                string param = string.Format(
                 "listType={0}&listId={1}", (int)type, WebUtility.UrlEncode(cardId));
                string address = prefix + "/card/deleteCard?" + param;
                // Empty second argument with the account as the third: the pattern the other GET
                // calls use when they need the account.
                return HttpHelper.Get<T>(address,"",number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.GetBusinessCardList<T>(string number, int groupId, BusinessCardTypeEnum type, int pageIndex, int pageSize, int folderId)
        {
            try
            {
                // GroupId is carried as text and GroupType as the enum's integer value.
                var body = new GetCardListModel
                {
                    PageIndex = pageIndex,
                    GroupId = groupId.ToString(),
                    PageSize = pageSize,
                    GroupType = (int)type,
                    FolderId=folderId
                };
                //0代表全部
                if (groupId==0)
                {
                    // A group id of 0 means all groups. Setting GroupId to null makes the
                    // serializer drop it from the body, while a groupId of 7 is sent as the string
                    // 7.
                    body.GroupId = null;
                }
                // FolderId is filled from an int, so it is never null here, and a folderId of 0
                // (the interface default) is still sent.
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                string address = prefix+"/card/commonCardList";
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.CardByConditionList<T>(string number, int groupId, SearchCardTypeEnum type, string condition, int pageIndex, int pageSize)
        {
            try
            {
                // Same body shape as the plain list request, but with SearchCondition set and
                // FolderId left unset. A null condition is omitted from the JSON.
                var body = new GetCardListModel
                {
                    GroupType = (int)type,
                    GroupId = groupId.ToString(),
                    SearchCondition = condition,
                    PageIndex = pageIndex,
                    PageSize = pageSize               
                };
                // As in GetBusinessCardList, 0 stands for all groups and is dropped from the body.
                if (groupId == 0)
                {
                    body.GroupId = null;
                }
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                string address = prefix + "/card/cardByConditionList";
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.FindUserCompanyGroup<T>(string companyCode, string account, bool companyAdmin)
        {
            try
            {
                // The path sits inside the format string here. companyAdmin is formatted by
                // bool.ToString as True or False, which needs no encoding. No account number is
                // passed to HttpHelper.
                string param = string.Format(
                  ("/group/findUserCompanyGroup?companyCode={0}&account={1}&companyAdmin={2}"), WebUtility.UrlEncode(companyCode), WebUtility.UrlEncode(account), companyAdmin);
                string address = prefix+ param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.GetDefaultCardInfo<T>(string type)
        {
            try
            {
                // Only languageType is sent, and no account number accompanies this request.
                string param = string.Format(
                ("/dict/queryCardAttribute?languageType={0}"), WebUtility.UrlEncode(type));
                string address = prefix + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.GetRecentViewList<T>(string number,  int pageIndex, int pageSize)
        {
            try
            {
                // Only paging is set. Every other field stays at its default, and nulls among them
                // are omitted.
                var body = new GetCardListModel
                {                 
                    PageIndex = pageIndex,                  
                    PageSize = pageSize
                };
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });

                string address = prefix+"/card/recentViewCardList";
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.GetSharedBusinessCardList<T>(string number, SharedTypeEnum type, int pageIndex, int pageSize)
        {
            try
            {
                // GroupType carries the SharedTypeEnum value as an integer, and GroupId stays
                // unset.
                var body = new GetCardListModel
                {
                    PageIndex = pageIndex,
                    PageSize = pageSize,
                    GroupType=(int)type
                };
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });

                string address =prefix+ "/card/sharedCardList";
                return HttpHelper.Post<T>(address, jsonStr, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Overwrites the shared static prefix, so requests made before this call use bare paths.
        /// The value is concatenated as given with paths that begin with a slash, so an address
        /// ending in a slash yields a double slash.
        /// </summary>
        void IBusinessCardService.Init(string address)
        {
            prefix = address;
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.ModifyBusinessCard<T>(ModifyBusinessCardInfoModel businessCardInfo)
        {
            try
            {
                // Five fields, including ShareMessage, are copied into a new model, and other
                // properties of the argument are not sent.
                var body = new ModifyBusinessCardInfoModel
                {
                    mobileNumber = businessCardInfo.mobileNumber,
                    folderID = businessCardInfo.folderID,
                    remark   = businessCardInfo.remark,
                    ShareMessage = businessCardInfo.ShareMessage,
                    attributeList=businessCardInfo.attributeList
                };

                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(body,  
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                string address =prefix+ "/card/clientModifyCardInfo";
                // Unlike AddBusinessCardToServer, no account number is passed here. The only
                // account data is the mobileNumber field inside the body.
                return HttpHelper.Post<T>(address, jsonStr);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 添加名片文件
        /// </summary>
        /// <param name="businessCardInfoModel"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public HttpHelper.ResponseContent<T> AddCardFile<T>(AddCardFileModel businessCardInfoModel)
        {
            try
            {
                // File is the local file path handed to the uploader, while Param is serialized to
                // JSON and sent alongside it.
                string filePath = businessCardInfoModel.File;
                var param = businessCardInfoModel.Param;
                var jsonParam = Newtonsoft.Json.JsonConvert.SerializeObject(param,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                string address = prefix + "/card/clientAddCardFile";
               
                // The account comes from Param.MobileNumber. A null Param fails at this property
                // access and reaches the caller as a plain Exception carrying the null-reference
                // message.
                return UploadFiles.HttpUpLoadFile<T>(address, filePath, param.MobileNumber, jsonParam);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 修改名片文件
        /// </summary>
        /// <param name="businessCardInfoModel"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public HttpHelper.ResponseContent<T> ModifyCardFile<T>(AddCardFileModel businessCardInfoModel)
        {
            try
            {
                string filePath = businessCardInfoModel.File;
                var param = businessCardInfoModel.Param;
                var jsonParam = Newtonsoft.Json.JsonConvert.SerializeObject(param,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                // Same upload path as AddCardFile, differing only in the endpoint.
                string address = prefix + "/card/clientModifyCardFile";

                return UploadFiles.HttpUpLoadFile<T>(address, filePath, param.MobileNumber, jsonParam);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 添加名片附件
        /// </summary>
        /// <param name="businessCardInfoModel"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public HttpHelper.ResponseContent<T> AddCardAttachment<T>(AddCardAttachmentModel businessCardInfoModel)
        {
            try
            {
                // The file path comes from AttachFile rather than File, on a different model type.
                string filePath = businessCardInfoModel.AttachFile;
                var param = businessCardInfoModel.Param;
                var jsonParam = Newtonsoft.Json.JsonConvert.SerializeObject(param,
                    new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                string address = prefix + "/card/clientAddAttachment";

                return UploadFiles.HttpUpLoadFile<T>(address, filePath, param.MobileNumber, jsonParam);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 删除名片附件
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="ids"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public HttpHelper.ResponseContent<T> DeleteCardAttachment<T>(string cardId,string ids)
        {
            try
            {
                // ids is encoded as one string, so several attachment ids joined by separators
                // reach the server as a single ids parameter.
                string param = string.Format
                    ("cardId={0}&ids={1}", WebUtility.UrlEncode(cardId), WebUtility.UrlEncode(ids));
                string address = prefix + "/card/deleteCardAttachment?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 删除名片图片
        /// </summary>
        /// <param name="cardId">名片编号</param>
        /// <param name="type">1关闭脸谱且个性签名，2关闭脸谱，3关闭个性签名，4关闭公司头像</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> IBusinessCardService.DeleteCardFile<T>(string cardId, string type)
        {
            try
            {
                // The type code is encoded and passed through as a string, without being checked
                // against the values listed above.
                string param = string.Format
                    ("cardId={0}&type={1}", WebUtility.UrlEncode(cardId), WebUtility.UrlEncode(type));
                string address = prefix + "/card/deleteCardPic?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        HttpHelper.ResponseContent<T> IBusinessCardService.MoveCard<T>(string number, string cardId, string oldGroupId, string newGroupId)
        {
            try
            {
                // Both the old and the new group ids are sent, and a null one is omitted from the
                // JSON.
                var body = new MoveCardModel
                {
                    CardId = cardId,
                    OldGroupId = oldGroupId,
                    NewGroupId = newGroupId
                };
                string address =prefix+"/card/cardMoveToOtherFolder";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                  new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                return HttpHelper.Post<T>(address, json, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.QueryCardDetailInfo<T>(string number, string cardId)
        {
            try
            {
                string param = string.Format
                    ("cardID={0}", WebUtility.UrlEncode(cardId));
                // A null cardId encodes to null, which string.Format renders as empty, giving
                // cardID= with no value.
                string address =prefix+ "/card/queryCardDetail?" + param;
                return HttpHelper.Get<T>(address,"",number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.RecoverCard<T>(string number, string cardId)
        {
            try
            {
                // The card id is sent under the name listId.
                string param = string.Format
                    ("listId={0}", WebUtility.UrlEncode(cardId));
                string address = prefix+"/card/recoverCard?" + param;
                return HttpHelper.Get<T>(address,"",number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.SaveToPersonalCardList<T>(string number, string cardId, string groupId)
        {
            try
            {
                // The card id is sent as cardIdStr and the group id as folderID.
                string param = string.Format
                    ("cardIdStr={0}&folderID={1}", WebUtility.UrlEncode(cardId), WebUtility.UrlEncode(groupId));
                string address = prefix+"/card/saveToOwnFolder?" + param;
                return HttpHelper.Get<T>(address,"",number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.ShareCard<T>(string number, string[] folderId, string[] userNameArray, string[] cardIdArray, string[] userIdArray, string[] delUserIdArray, string remark)
        {
            try
            {
                // Null arrays are left out of the JSON, so only the arrays the caller supplies
                // appear in the body.
                var body = new ShareCardModel
                {
                    FolderId = folderId,
                    CardIdArray=cardIdArray,
                    UserNameArray=userNameArray,
                    UserIdArray=userIdArray,
                    DelUserIdArray=delUserIdArray,
                    Remark=remark
                };
                string address =prefix+ "/card/shareCard";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                      new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                return HttpHelper.Post<T>(address, json, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.SyncToGroup<T>(string number, string[] cardIdArray, string[] groupIdArray, string remark)
        {
            try
            {
                // Reuses ShareCardModel but sets GroupIdArray instead of the folder and user
                // arrays. Those stay unset and drop out when null.
                var body = new ShareCardModel
                {                  
                    CardIdArray = cardIdArray,
                    GroupIdArray=groupIdArray,
                    Remark=remark                 
                };
                string address = prefix + "/card/syncToGroup";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(body,
                      new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
                return HttpHelper.Post<T>(address, json, number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.AddRecentView<T>(string number, string cardId, string folderId)
        {
            try
            {
                // cardId and folderId travel in the query, and the account is the third HttpHelper
                // argument.
                string param = string.Format
                    ("cardId={0}&folderId={1}", WebUtility.UrlEncode(cardId),WebUtility.UrlEncode(folderId));
                string address =prefix+ "/card/addRecentView?" + param;
                return HttpHelper.Get<T>(address,"",number);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.QueryAdvertising<T>()
        {
            try
            {

                // Takes no input, so the request is just the prefix plus the fixed path.
                string address = prefix + "/dict/queryAdvertising";
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> IBusinessCardService.GetSharedUserInfo<T>(string number, string cardId, string folderId)
        {
            try
            {
                string param = string.Format
                    ("cardId={0}&folderId={1}", WebUtility.UrlEncode(cardId), WebUtility.UrlEncode(folderId));
                // Same query shape and account handling as AddRecentView, against a different
                // endpoint.
                string address = prefix +"/card/getSharedUserInfo?"+param;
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
