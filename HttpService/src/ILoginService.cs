using MToolKit.Helper;

namespace HttpService
{
    /// <summary>
    /// Zero holds 0, so Mobile is 1 and Email is 2.
    /// </summary>
    public enum RequestedType
    {
        Zero,

        Mobile,
        Email
    }

    /// <summary>
    /// The numeric values are part of the contract. The NullN placeholders pad the sequence so that
    /// ModifyPassword is 2, BindPhone is 4, BindWechat is 10 and BindEmail is 11. Removing a
    /// placeholder renumbers every member after it.
    /// </summary>
    public enum VerifyCodeType
    {
        Regist = 0,

        /// <summary>
        /// Unnamed slot that keeps the numbering. Do not delete it.
        /// </summary>
        Null1,

        ModifyPassword,

        Null3,

        BindPhone,

        Null5,

        Null6,

        Null7,

        Null8,

        Null9,

        /// <summary>
        /// This value is 10 only because of the placeholders above it.
        /// </summary>
        BindWechat,

        BindEmail
    }

    /// <summary>
    /// Sign-up, login and account binding for phone, email and the chat app. Init must receive the
    /// server address first.
    /// </summary>
    public interface ILoginService
    {
        void Init(string address);

        /// <summary>
        /// 版本检查
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> QueryNewVer<T>();

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号</param>
        /// <param name="type">验证码类型</param>
        /// <param name="language">0中文 1英文</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetVerifyCode<T>(string number, string type, LanguageEnum language = LanguageEnum.CN);

        /// <summary>
        /// 验证验证码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="verifyCode">验证码</param>
        /// <param name="type">验证码类型</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> CheckVerifyCode<T>(string mobileNumber, string verifyCode, VerifyCodeType type = VerifyCodeType.Regist);

        /// <summary>
        /// 注册
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="nickName">昵称</param>
        /// <param name="password">密码</param>
        /// <param name="avatarPath">头像地址</param>
        /// <param name="token">设备 token</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> MobileRegist<T>(string mobileNumber, string nickName, string password, string avatarPath, string token);

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="newPassword">新密码</param>
        /// <param name="token">设备 token</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> ModifyPassword<T>(string mobileNumber, string newPassword, string token);

        /// <summary>
        /// 登录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> Login<T>(string mobileNumber, string password);

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number">账号：手机号或邮箱地址</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> Logout<T>(string number);

        /// <summary>
        /// 扫码登录二维码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetWechatLoginQRCode<T>();

        /// <summary>
        /// 微信登陆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sessionKey">二维码上传后的token，用来获取微信上传的信息</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> GetWechatUserInfo<T>(string sessionKey);

        /// <summary>
        /// 匹配微信用户是否已存在
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="openId">唯一标识</param>
        /// <param name="token">token</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> WechatLoginCheckUser<T>(string openId, string token);

        /// <summary>
        /// 绑定手机
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="openId">唯一标识</param>
        /// <param name="token">token</param>
        /// <param name="mobileNumber">手机号</param>
        /// <param name="verifyCode">验证码</param>
        /// <param name="nickName">昵称</param>
        /// <param name="avatar">头像</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> WechatBindingMobile<T>(string openId, string token, string mobileNumber, string verifyCode, string nickName, string avatar);

        /// <summary>
        /// 查询用户账号信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mobileNumber"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> QueryUserInfo<T>(string mobileNumber);

        /// <summary>
        /// 获取邮箱验证码接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="email"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> EmailGetCode<T>(string email, VerifyCodeType type = VerifyCodeType.Regist);

        /// <summary>
        /// 邮箱-对比/验证验证码(注册、修改密码、修改绑定邮箱账号时均使用此接口)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="email"></param>
        /// <param name="type"></param>
        /// <param name="verifyCode"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> EmailComparedVerifyCode<T>(string email, VerifyCodeType type, string verifyCode);

        /// <summary>
        /// 邮箱-绑定邮箱/注册
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="token"></param>
        /// <param name="nickName"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> EmailRegister<T>(string email, string password, string token, string nickName);

        /// <summary>
        /// 邮箱-找回/修改密码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> EmailModifyPwd<T>(string email, string password, string token);

        /// <summary>
        /// 邮箱-登陆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> EmailLogin<T>(string email, string password);

        /// <summary>
        /// 绑定账号
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="account">账号</param>
        /// <param name="authCode">验证码</param>
        /// <param name="type">账号类型</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> BindAccount<T>(string account, string authCode, int type, string token);

        /// <summary>
        /// 修改账号
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="account">账号</param>
        /// <param name="authCode">验证码</param>
        /// <param name="type">账号类型</param>
        /// <returns></returns>
        HttpHelper.ResponseContent<T> UpdateAccount<T>(string account, string authCode, int type, string token);
    }
}
