using HttpService.model;
using MToolKit.Helper;

namespace HttpService
{
    /// <summary>
    /// The ordinal values matter. Zero takes 0, so RecentViewCardList is 1 and OtherSharedCardList
    /// is 5. Inserting or reordering members shifts every later value.
    /// </summary>
    public enum CardListType
    {
        /// <summary>
        /// Placeholder that keeps the real list types starting at 1.
        /// </summary>
        Zero,
        RecentViewCardList,
        PersonalCardList,
        RecycleCardList,
        MySharedCardList,
        OtherSharedCardList
    }

    /// <summary>
    /// Card operations against the service. Init must receive the server address before any other
    /// call. Every call returns HttpHelper.ResponseContent&lt;T&gt;, with T being the result type
    /// the caller expects.
    /// </summary>
    public interface IBusinessCardService
    {
        /// <summary>
        /// Sets the base address that every later request uses.
        /// </summary>
        void Init(string address);

        /// <summary>
        /// 获取最近浏览名片列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="pageIndex">页index</param>
        /// <param name="pageSize">页尺寸</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetRecentViewList<T>(string number, int pageIndex, int pageSize);

        /// <summary>
        /// 获取名片列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="groupId">卡片列表</param>
        /// <param name="type">列表类型</param>
        /// <param name="pageIndex">页index</param>
        /// <param name="pageSize">页尺寸</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetBusinessCardList<T>(string number, int groupId, BusinessCardTypeEnum type, int pageIndex, int pageSize, int folderId = 0);

        /// <summary>
        /// 按条件查找名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="groupId">群组id</param>
        /// <param name="type">列表类型</param>
        /// <param name="condition">检索条件</param>
        /// <param name="pageIndex">页index</param>
        /// <param name="pageSize">页尺寸</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> CardByConditionList<T>(string number, int groupId, SearchCardTypeEnum type, string condition, int pageIndex, int pageSize);

        /// <summary>
        /// 获取共享名片列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="type">共享列表类型</param>
        /// <param name="pageIndex">页Index</param>
        /// <param name="pageSize">页尺寸</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetSharedBusinessCardList<T>(string number, SharedTypeEnum type, int pageIndex, int pageSize);

        /// <summary>
        /// 保存共享名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardId">被共享的名片id</param>
        /// <param name="groupId">要保存到的组id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> SaveToPersonalCardList<T>(string number, string cardId, string groupId);

        /// <summary>
        /// 名片移动
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardId">名片Id</param>
        /// <param name="oldGroupId">旧组id</param>
        /// <param name="newGroupId">新组id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> MoveCard<T>(string number, string cardId, string oldGroupId, string newGroupId);

        /// <summary>
        /// 比较名片版本
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardId">名片id</param>
        /// <param name="version">版本号</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> CompareCardVersion<T>(string number, string cardId, string version);

        /// <summary>
        /// 删除名片至回收站
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="type">名片类型</param>
        /// <param name="cardId">名片id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> DeleteCard<T>(string number, CardListType type, string cardId);

        /// <summary>
        /// 回收站里的名片还原
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardId">名片id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> RecoverCard<T>(string number, string cardId);

        /// <summary>
        /// 查询了名片详细信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardId">名片Id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> QueryCardDetailInfo<T>(string number, string cardId);

        /// <summary>
        /// 取消共享名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardShareId">共享名片的id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> CancelShareCard<T>(string number, string cardShareId);

        /// <summary>
        /// 查询默认的名片格式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type">名片类型</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetDefaultCardInfo<T>(string type);

        /// <summary>
        /// 分享名片至指定群组或个人
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="folderId">个人分享群组Id</param>
        /// <param name="userNameArray">分享到的个人姓名</param>
        /// <param name="cardIdArray">分享的名片id集合</param>
        /// <param name="userIdArray">分享到的个人账户id集合</param>
        /// <param name="delUserIdArray">删除分享的个人账户id集合</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> ShareCard<T>(string number, string[] folderId, string[] userNameArray, string[] cardIdArray, string[] userIdArray, string[] delUserIdArray, string remark);

        /// <summary>
        /// 同步个人名片夹名片到组织分享至指定群组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="cardIdArray">个人名片Id</param>
        /// <param name="groupIdArray">组织群组Id</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> SyncToGroup<T>(string number, string[] cardIdArray, string[] groupIdArray, string remark);

        /// <summary>
        /// 添加自定义名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="businessCardInfo">自定义名片信息</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> AddBusinessCardToServer<T>(string number, AddBusinessCardInfoModel businessCardInfo);

        /// <summary>
        /// 修改自定义名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="businessCardInfoModel">自定义名片信息</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> ModifyBusinessCard<T>(ModifyBusinessCardInfoModel businessCardInfoModel);

        /// <summary>
        /// 添加名片头像
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="businessCardInfoModel">添加名片头像所需信息（账号，名片id，类型，base64头像）</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> AddCardFile<T>(AddCardFileModel businessCardInfoModel);

        /// <summary>
        /// 修改名片头像
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="businessCardInfoModel">修改名片头像所需信息（账号，名片id，类型，base64头像）</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> ModifyCardFile<T>(AddCardFileModel businessCardInfoModel);

        /// <summary>
        /// 添加名片附件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="businessCardInfoModel">添加名片附件所需信息（账号，名片id，类型，base64头像）</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> AddCardAttachment<T>(AddCardAttachmentModel businessCardInfoModel);

        /// <summary>
        /// 删除名片附件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cardId">名片Id</param>
        /// <param name="ids">附件Id</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> DeleteCardAttachment<T>(string cardId, string ids);

        /// <summary>
        /// 删除名片头像
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cardId">名片Id</param>
        /// <param name="type">0头像/1坐机/2mms/3p</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> DeleteCardFile<T>(string cardId, string type);

        /// <summary>
        /// 查看最近浏览名片
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number"></param>
        /// <param name="folderId"></param>
        /// <param name="cardId"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> AddRecentView<T>(string number, string cardId, string folderId);

        /// <summary>
        /// 查询广告
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> QueryAdvertising<T>();

        /// <summary>
        /// 查询共享用户账号数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetSharedUserInfo<T>(string number, string cardId, string folderId);

        /// <summary>
        /// 查找企业、企业群组Id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="companyCode"></param>
        /// <param name="account"></param>
        /// <param name="companyAdmin"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> FindUserCompanyGroup<T>(string companyCode, string account, bool companyAdmin);
    }
}
